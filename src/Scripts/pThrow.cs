/*
 * An invisible spawner that, once scrolled below viewport height yStart, repeatedly launches
 * random prefab items toward the head, and destroys itself below yStop. fire spawns one item,
 * pushes it and invokes itself again after a jittered period. The chain stops when HEAD is gone.
 * Subclasses replace the prefab list and the spin given to each item.
 */
using System.Collections.Generic;
using UnityEngine;

public class pThrow : pItem
{
	public float period = 0.4f;

	public float yStart = 1;
	public float yStop = -0.2f;

	public float xPower = 1;
	public float yPower = 1;

	public float rPeriod = 0.1f;

	public float gravity = 0.75f;

	public bool isBoulder = false;

	public float deltaStart = 0;
	bool isStart = false;

	protected List<GameObject> lItems = new List<GameObject>();

	protected override void Start()
	{
		base.Start();

		// Under a pLevelIcon, setup stops here.
		if (GetComponentInParent<pLevelIcon>())
		{
			return;
		}

		Vector3 p = transform.position;
		p.z = 5;
		transform.position = p;

		init();

		GetComponent<SpriteRenderer>().color = Color.clear;
	}

	protected virtual void init()
    {
		if (isBoulder)
        {
			lItems.Add(Resources.Load("Items/pStone01_2") as GameObject);
		}
		else
		{
			transform.localScale = new Vector3(0.35f, 0.35f, 1);

			lItems.Add(Resources.Load("Items/pCactus03") as GameObject);
			lItems.Add(Resources.Load("Items/pCactus04") as GameObject);
			lItems.Add(Resources.Load("Items/pCactus05") as GameObject);
		}
	}

	protected override void FixedUpdate()
	{
		pGroup group = GetComponentInParent<pGroup>();
		if (group && group.isDebug) return;

		Vector3 p = Camera.main.WorldToViewportPoint(transform.position);
		if (p.y < yStart)
		{
			startThrow();
		}
		if (p.y < yStop)
		{
			stopThrow();
		}

		base.FixedUpdate();
	}

	protected override bool checkDestroy()
    {
		// Spawners ignore view-based removal; only yStop removes them.
		return false;
	}

	void startThrow()
	{
		if (isStart) return;
		isStart = true;
		Invoke("fire", deltaStart);
	}

	void stopThrow()
    {
		destroy();
	}

	void fire()
    {
		if (!pHead.HEAD) return;

		int rand = Random.Range(0, lItems.Count);
		pItem item = Instantiate(lItems[rand]).GetComponent<pItem>();
		item.transform.SetParent(transform.parent);
		Vector3 p = transform.position;
		p.z = 0;
		item.transform.position = p;

		randItem(item);

		Rigidbody2D rigi = item.GetComponent<Rigidbody2D>();
		rigi.gravityScale = gravity;
		float mm = rigi.mass * 5.3f;
		// Each impulse component is 5.3 times the mass, with x up to 10% larger. Both are scaled
		// by xPower and yPower, and x is flipped to point toward the head.
		Vector2 pp = new Vector2(mm * (1 + Random.value * 0.1f), mm);
		pp.Scale(new Vector2(xPower, yPower));
		if (transform.position.x > pHead.HEAD.transform.position.x)
		{
			pp.x *= -1;
		}
		
		rigi.AddForce(pp, ForceMode2D.Impulse);

		float delay = period;
		if (rPeriod != 0)
        {
			// The delay is spread over period times 1 ± rPeriod/2; for example, 0.4 and 0.1 give
			// 0.38 to 0.42 seconds.
			delay *= 1 - (rPeriod / 2) + Random.value * rPeriod;
		}
		Invoke("fire", delay);
	}

	void randItem(pItem item)
	{
		if (isBoulder || this is pThrowBoard)
        {
			float s1 = 0.08f;
			float s2 = 1.0f;
			// Boulders and boards scale to 0.92 to 1.0 of the spawner's scale; other items get an
			// absolute scale of 0.75 to 0.85.
			float scale = 1 - s1 * s2 + Random.value * s1 * s2;
			Vector3 s = transform.localScale;
			item.transform.localScale = new Vector3(scale * s.x, scale * s.y, 1);
		}
		else
        {
			float scale = 0.75f + Random.value * 0.1f;
			item.transform.localScale = new Vector3(scale, scale, 1);
        }

		randAngle(item);
	}

	protected virtual void randAngle(pItem item)
	{
		float r = Random.value * 360f;
		item.transform.Rotate(0, 0, r);
	}
}
