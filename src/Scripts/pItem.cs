/*
 * Base obstacle behaviour. Each item counts itself in a static total, may start asleep or held by
 * joints, and on contact turns dynamic with awakeGravity and drops its joints. Optional spin
 * starts after deltaAV seconds or when the item scrolls below a viewport height. yStartDyn makes a
 * body dynamic the same way. Every physics step first notes whether the item has been visible,
 * then removes it, usually with its parent, once it leaves the view.
 */
using UnityEngine;

public class pItem : pObj
{
	public static int itemsCount = 0;

	public bool isSleep = false;
	public bool dontAwakeJoints = false;
	public bool isAwakeOnlyByCircle = false;
	public float awakeGravity = 0.5f;
	public float aVelocity = 0;
	public float deltaAV = 0.5f;
	public float yStartAV = 0;
	public bool isFlip = false;
	public float xFlipPower = 1; 
	public bool canLeaveScreen = false;
	public float yStartDyn = 0;

	bool isSeen = false;
	bool isAV = false;

	protected bool needDestroyParent = true;

	protected override void Start()
	{
		base.Start();
        // Items whose names start with pCactus0 are removed alone rather than with their parent.
        if (name.IndexOf("pCactus0") == 0)
        {
			needDestroyParent = false;
		}

		itemsCount++;

		pGroup group = GetComponentInParent<pGroup>();
		if (group && group.isDebug) return;

		// With no yStartAV trigger, spin starts on a timer; otherwise FixedUpdate starts it when
		// the height is reached.
		if (aVelocity != 0 && yStartAV == 0)
		{
			Invoke("setAV", deltaAV);
		}
	}

	public override void destroy()
	{
		itemsCount--;

		base.destroy();
	}

	protected virtual void destroyItemParent()
    {
        if (!needDestroyParent)
        {
			destroy();
			return;
		}

		// The parent is destroyed when the MonoBehaviour that GetComponent returns there is a
		// pObj, which takes this item with it.
		if (transform.parent && transform.parent.GetComponent<MonoBehaviour>() is pObj)
        {
			(transform.parent.GetComponent<MonoBehaviour>() as pObj).destroy();
		}
		else
        {
			destroy();
		}
	}

	protected virtual void FixedUpdate()
	{
		if (checkDestroy()) return;

		if (aVelocity != 0 && isAV)
		{
			Rigidbody2D rigi = GetComponent<Rigidbody2D>();
			if (rigi) rigi.angularVelocity = aVelocity;
		}

		Vector3 p = Camera.main.WorldToViewportPoint(transform.position);
		if (yStartDyn != 0 && p.y < yStartDyn)
		{
			GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
		}

		if (yStartAV != 0 && p.y < yStartAV)
		{
			setAV();
		}
	}

	void setAV()
	{
		// Clearing yStartAV means the height trigger can call this only once.
		yStartAV = 0;
		if (GetComponent<Rigidbody2D>() && GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Static)
		{
			awake(null);
		}

		if (isFlip)
		{
			Rigidbody2D rigi = GetComponent<Rigidbody2D>();
			Vector2 p0 = rigi.position + new Vector2(0, 1);
			// Flip items get a sideways push applied one unit above the centre and directed toward
			// the screen's middle: negative x when on the right half.
			Vector2 p = new Vector2(rigi.mass * 40 * xFlipPower, 0);
			if (Camera.main.WorldToViewportPoint(transform.position).x > 0.5)
			{
				p *= -1;
			}
			rigi.AddForceAtPosition(p, p0);
		}
		else
		{
			isAV = true;
		}
	}

	protected virtual bool checkDestroy()
    {
		if (!isSeen)
        {
			checkSeen();
		}

		if (checkOutOfView())
        {
			destroyItemParent();
			return true;
		}

		return false;
	}

	void checkSeen()
	{
		Renderer rend = GetComponent<Renderer>();
		if (!rend) rend = GetComponentInChildren<Renderer>();
		if (rend && rend.isVisible)
        {
			isSeen = true;
		}
	}

	bool checkOutOfView()
    {
		Vector3 p = Camera.main.WorldToViewportPoint(transform.position);
		if (isSeen)
        {
			Renderer rend = GetComponent<Renderer>();
			if (!rend) rend = GetComponentInChildren<Renderer>();
			if (rend && !rend.isVisible)
            {
				if (canLeaveScreen)
                {
					// With canLeaveScreen, an invisible item survives until it is well outside:
					// below -0.25, above 1.5, or beyond -0.75 or 1.75 horizontally.
					if (p.y < -0.25f || p.y > 1.5f || p.x < -0.75f || p.x > 1.75f)
					{
						return true;
					}
				}
				else
                {
					return true;
				}
			}
		}
		else
		{
			// An item that has never been visible is removed only when far below or to the sides,
			// so items waiting above the view are kept.
			if (p.y < -0.45f || p.x < -0.75f || p.x > 1.75f)
            {
				return true;
			}
		}

		return false;
	}

	protected virtual void OnCollisionEnter2D(Collision2D col)
	{
		if (isAwakeOnlyByCircle && col != null && !col.gameObject.GetComponent<pCircle>()) return;

		if (isSleep)
		{
			awake(col);
		}

		// Any contact releases the item from its distance, fixed, relative and hinge joints unless
		// dontAwakeJoints is set.
		if (!dontAwakeJoints)
		{
			DistanceJoint2D dj = GetComponent<DistanceJoint2D>();
			if (dj)
			{
				Destroy(dj);
			}
			FixedJoint2D fj = GetComponent<FixedJoint2D>();
			if (fj)
			{
				Destroy(fj);
			}
			RelativeJoint2D rj = GetComponent<RelativeJoint2D>();
			if (rj)
			{
				Destroy(rj);
			}
			HingeJoint2D hj = GetComponent<HingeJoint2D>();
			if (hj)
			{
				Destroy(hj);
			}
		}
	}

	public void awake(Collision2D col)
	{
		isSleep = false;
		Rigidbody2D rigi = GetComponent<Rigidbody2D>();
		if (rigi)
		{
			rigi.bodyType = RigidbodyType2D.Dynamic;
			rigi.gravityScale = awakeGravity;
		}
	}
}
