/*
 * A balloon tied by a HingeJoint2D to a rope body that pops when it touches any pItem. With isSway
 * set, it bobs around its starting height by switching between two negative gravity scales.
 * FixedUpdate keeps the bobbing going and removes the parent object once the balloon rises far
 * above the view. burst disables physics, destroys the rope and schedules destroy.
 */
using UnityEngine;

public class pBalloonA : pObj
{
	public bool isSway = false;

	bool isBurst = false;

	Vector2 posStart;

	protected override void Start()
	{
		base.Start();

		pGroup group = GetComponentInParent<pGroup>();
		// Balloons in a debug group stop here, before posStart is recorded and before any flutter
		// or frame is set.
		if (group && group.isDebug) return;

		posStart = GetComponent<Rigidbody2D>().position;

		if (isSway)
        {
			GetComponent<Rigidbody2D>().drag = 1.0f;

			if (Random.value < 0.5f)
			{
				flutterUp();
			}
			else
			{
				flutterDown();
			}
		}

		GameObject rope = GetComponent<HingeJoint2D>().connectedBody.gameObject;

		gotoAndStop("aBalloonABurst", 1);
	}

	void FixedUpdate()
	{
		Rigidbody2D rigi = GetComponent<Rigidbody2D>();
		// Only a strong upward pull qualifies: flutterUp's -2.75 passes this test, but
		// flutterDown's -1.25 does not.
		if (rigi && rigi.gravityScale < -1.5f)
		{
			Vector3 p = Camera.main.WorldToViewportPoint(transform.position);
			// A viewport y above 3.5 means the balloon is far above the top edge, which is at 1.0.
			if (p.y > 3.5f)
			{
				pObj parent = transform.parent.GetComponent<pObj>();
				if (parent)
				{
					parent.destroy();
					return;
				}
			}
		}

		if (isSway)
        {
			stepSway();
		}
	}

	void stepSway()
	{
		Rigidbody2D rigi = GetComponent<Rigidbody2D>();
		if (rigi.position.y < posStart.y - dFlutter)
		{
			flutterUp();
		}
		else
		{
			if (rigi.position.y > posStart.y + dFlutter)
			{
				flutterDown();
			}
		}
	}

	void flutterUp()
    {
		Rigidbody2D rigi = GetComponent<Rigidbody2D>();
		if (rigi)
        {
			rigi.gravityScale = -2.75f;
		}
		
		randFlutter();
	}

	void flutterDown()
    {
		Rigidbody2D rigi = GetComponent<Rigidbody2D>();
		if (rigi)
        {
			rigi.gravityScale = -1.25f;
		}

		randFlutter();
	}

	float dFlutter = 0.2f;
	void randFlutter()
    {
		// The band's half-width ranges from 0.1125 to 0.1875 units, so each swing reverses at a
		// slightly different height.
		dFlutter = 0.15f * (0.75f + Random.value * 0.5f);
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.GetComponent<MonoBehaviour>() is pItem)
		{
			burst();
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
    {
		if (other.GetComponent<MonoBehaviour>() is pItem)
		{
			burst();
		}
	}

	void burst()
	{
		// Both the collision and the trigger callbacks can call this, so the flag keeps the pop to
		// once.
		if (isBurst) return;
		isBurst = true;

		playAnim("aBalloonABurst", 1);

		GetComponent<Rigidbody2D>().simulated = false;

		GameObject rope = GetComponent<HingeJoint2D>().connectedBody.gameObject;
		Destroy(rope);

		pMedia.media().playSound(gameObject, "mBurst");

		Invoke("destroy", 1.5f);
	}

	void endBurst()
    {
		GetComponent<SpriteRenderer>().enabled = false;
	}
}
