/*
 * Base for hero body parts. It multiplies body mass by 1000 at start, selects a skin frame from
 * skinAnimName, and makes the head go gloomy when the part touches a pItem or pCircle.
 */
using UnityEngine;

public class pHeroPart : pObj
{
    protected int skinNum = 1;

    public string skinAnimName = "";

	protected override void Start()
	{
		base.Start();

		if (GetComponent<Rigidbody2D>())
        {
			GetComponent<Rigidbody2D>().mass *= 1000;
		}
	}

	public void setSkin(int skinNum_)
	{
		skinNum = skinNum_;

		if (skinAnimName == "") return;

		int n = skinNum;

		if (name.IndexOf("pHand") == 0)
        {
			// Hand parts use odd frames; for example, skin 3 gives frame 5. setSkinOpenHand shows
			// the frame after lastFrameNum.
			n = 1 + (skinNum - 1) * 2;
		}

		gotoAndStop(skinAnimName, n);
	}

	public void setSkinOpenHand()
    {
		gotoAndStop(skinAnimName, lastFrameNum + 1);
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.GetComponent<pItem>() || col.gameObject.GetComponent<pCircle>())
		{
			touchItem();
		}
	}

	void touchItem()
	{
		pHead.HEAD.goGloomy();
	}
}
