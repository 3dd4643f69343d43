/*
 * Moves the player's circle through a TargetJoint2D. Each physics step builds a displacement from
 * the camera's last movement plus the scaled finger drag. It then shifts the joint target by that
 * amount, clamped to the visible viewport. While a touch is held, the body's mass drops from 10 to
 * 0.25, and it returns to 10 on release. A circle that falls more than 10% below the screen is
 * placed at the bottom centre. In game mode 2 the sprite is hidden and the first child is shown
 * instead.
 */
using UnityEngine;

public class pCircle : pObj
{
    public static pCircle CIRCLE;

    float massPassive = 10;
    float massActive = 0.25f;

    float xMove = 1.75f;

    Vector3 startPos;
    public string state = "init"; //init, normal

    protected override void Start()
    {
        base.Start();
        CIRCLE = this;
        startPos = transform.position;
        GetComponent<Rigidbody2D>().mass = massPassive;

        Input.multiTouchEnabled = false;
        updateCircle();
    }

    void FixedUpdate()
    {
        follow();

        Vector3 posCircle = transform.position;
        posCircle = Camera.main.WorldToViewportPoint(posCircle);
        if (posCircle.y < -0.1f)
        {
            posCircle = new Vector3(0.5f, 0, 0);
            posCircle = Camera.main.ViewportToWorldPoint(posCircle);
            posCircle.z = -4;
            transform.position = posCircle;
        }
    }

    Vector3 lastMousePos;
    bool isMoving;
    Vector3 dMoveCircle;
    void follow()
    {
        if (Input.touchCount > 0)
        {
            // Touch positions are stored relative to the camera, so camera motion between steps is
            // not counted as finger drag.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                state = "normal";

                isMoving = true;
                lastMousePos = Input.GetTouch(0).position;
                lastMousePos = Camera.main.ScreenToWorldPoint(lastMousePos);
                lastMousePos -= Camera.main.transform.position;

                GetComponent<Rigidbody2D>().mass = massActive;
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                isMoving = false;
                GetComponent<Rigidbody2D>().mass = massPassive;
            }
        }

        dMoveCircle = Vector3.zero;
        followCamera();
        followMouse();

        move(new Vector2(dMoveCircle.x, dMoveCircle.y));
    }

    void followCamera()
    {
        // Camera following begins at the first touch, or once the circle is less than 3.5 units
        // above the head. It applies only while the head still has balloons.
        if (state == "init" && transform.position.y - pHead.HEAD.transform.position.y < 3.5f)
        {
            state = "normal";
        }

        if (state == "normal" && pHead.HEAD.balloonsCount > 0)
        {
            dMoveCircle = pCamera.CAMERA.vLastMove;
        }
    }

    void followMouse()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector3 dMove = Input.GetTouch(0).position;
                dMove = Camera.main.ScreenToWorldPoint(dMove);
                dMove -= Camera.main.transform.position;
                dMove -= lastMousePos;

                lastMousePos = Input.GetTouch(0).position;
                lastMousePos = Camera.main.ScreenToWorldPoint(lastMousePos);
                lastMousePos -= Camera.main.transform.position;

                // Drag is amplified: a finger movement of 1 world unit moves the target 1.75
                // units. Any drag also closes a running tutorial.
                dMove *= xMove;

                dMoveCircle += dMove;
                pCamera.CAMERA.closeTutorial();
            }
        }
    }

    public void move(Vector2 dMove)
    {
        TargetJoint2D targetJoint = transform.GetComponent<TargetJoint2D>();
        // The moved target is converted to viewport space, clamped to 0..1 on each axis and
        // converted back, which keeps it on screen. For example, a viewport x of 1.2 becomes 1.
        Vector2 targetCircle = Camera.main.WorldToViewportPoint(targetJoint.target + dMove);
        if (targetCircle.x < 0)
        {
            targetCircle.x = 0;
        }
        else if (targetCircle.x > 1)
        {
            targetCircle.x = 1;
        }
        if (targetCircle.y < 0)
        {
            targetCircle.y = 0;
        }
        else if (targetCircle.y > 1)
        {
            targetCircle.y = 1;
        }
        targetCircle = Camera.main.ViewportToWorldPoint(targetCircle);
        targetJoint.target = targetCircle;
    }

    public void startGame()
    {
        // Both the body and its joint target return to the start position, so the joint does not
        // pull the circle back to an old target.
        state = "init";
        transform.position = startPos;
        GetComponent<TargetJoint2D>().target = startPos;
        updateCircle();
    }

    void updateCircle()
    {
        if (!pGame.GAME)
        {
            return;
        }

        if (pGame.GAME.mode == 2)
        {
            GetComponent<SpriteRenderer>().enabled = false;
            transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = true;
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
