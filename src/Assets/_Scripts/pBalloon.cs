/*
 * Drives a balloon joined by hinges to a rope part, whose own hinge joins a hand part; Start finds
 * both through the connected bodies. Each physics step sets the balloon's velocity straight up at
 * pHead.HEAD.heroSpeed, unless its body is static. Touching a pItem, or a pCircle while the game
 * mode is 2, bursts it. A burst tells the head, plays the burst animation and sound, and stops the
 * balloon's physics. It then sets the hand to its open-hand skin, destroys the rope and destroys
 * the balloon 1.5 seconds later.
 */
using UnityEngine;

public class pBalloon : pHeroPart
{
    pHeroPart rope;
    pHeroPart hand;
    bool isBurst;
    public float startG = 1;

    protected override void Start()
    {
        base.Start();

        if (GetComponent<Rigidbody2D>())
        {
            startG = GetComponent<Rigidbody2D>().gravityScale;
            HingeJoint2D hinge = GetComponent<HingeJoint2D>();
            rope = hinge.connectedBody.GetComponent<pHeroPart>();

            HingeJoint2D hinge2 = rope.GetComponent<HingeJoint2D>();
            hand = hinge2.connectedBody.GetComponent<pHeroPart>();
        }
    }

    void FixedUpdate()
    {
        setSpeed();
    }

    void setSpeed()
    {
        if (!pHead.HEAD)
        {
            return;
        }

        float speed = pHead.HEAD.heroSpeed;
        if (GetComponent<Rigidbody2D>()
                && GetComponent<Rigidbody2D>().bodyType != RigidbodyType2D.Static
                )
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, speed);
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        MonoBehaviour mb = col.gameObject.GetComponent<MonoBehaviour>();
        if (mb is pItem
            || (mb is pCircle && pGame.GAME.mode == 2)
            )
        {
            burst();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        MonoBehaviour mb = other.GetComponent<MonoBehaviour>();
        if (mb is pItem
            || (mb is pCircle && pGame.GAME.mode == 2)
            )
        {
            burst();
        }
    }

    void burst()
    {
        // isBurst lets the burst run only once, even when a collision and a trigger both fire. God
        // mode blocks bursting entirely.
        if (isBurst || pGame.GAME.godMode)
        {
            return;
        }
        isBurst = true;
        pHead.HEAD.burstBalloon(this);
        playAnim("aBalloonBurst", 1f);
        GetComponent<Rigidbody2D>().simulated = false;
        hand.setSkinOpenHand();
        rope.destroy();
        pMedia.media().playSound(gameObject, "mBurst");
        Invoke("destroy", 1.5f);
    }

    void endBurst()
    {
        GetComponent<SpriteRenderer>().enabled = false;
    }
}
