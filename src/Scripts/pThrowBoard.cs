/*
 * A spawner that throws board prefabs, each turned by the spawner's own rotation and given a
 * random torque between -400 and 400.
 */
using UnityEngine;

public class pThrowBoard : pThrow
{
    protected override void init()
    {
		lItems.Add(Resources.Load("Items/pBoard01") as GameObject);

		GetComponent<SpriteRenderer>().color = Color.clear;
	}

    protected override void randAngle(pItem item)
	{
		item.transform.Rotate(transform.localEulerAngles);

		float r = -400 + Random.value * 800f;
		item.GetComponent<Rigidbody2D>().AddTorque(r);
	}
}
