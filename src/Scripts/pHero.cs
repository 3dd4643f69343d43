/*
 * Assembles the hero from its direct children. Start registers the in-game instance as HERO or,
 * otherwise, turns off simulation on child bodies, then init finds the hat and the balloons.
 * startGame applies the three skin numbers selected in the shop, or 1 each without a shop, to the
 * body parts, hat and balloons.
 */
using UnityEngine;

public class pHero : pObj
{
	public static pHero HERO;

	public int skinNum = 1;

	public bool inGame;

	public pHead head;

	pHat hat;

	pBalloon balloonL;
	pBalloon balloonR;

	protected override void Start()
	{
		base.Start();

		if (inGame)
        {
			HERO = this;
		}
		else
		{
			removePhysics();
		}
		init();
	}

	void init()
    {
		for (int j = 0; j < transform.childCount; j++)
		{
			GameObject item = transform.GetChild(j).gameObject;
			if (item.GetComponent<pHat>())
            {
				hat = item.GetComponent<pHat>();
			}
			else
			if (item.GetComponent<pBalloon>())
			{
				// The first pBalloon child becomes the left balloon and any later one the right,
				// so child order decides which is which.
				if (!balloonL)
                {
					balloonL = item.GetComponent<pBalloon>();
				}
                else
                {
					balloonR = item.GetComponent<pBalloon>();
				}
			}
		}
	}

    public void startGame()
    {
		int s1 = 1;
		int s2 = 1;
		int s3 = 1;
		if (pShop.SHOP)
		{
			s1 = pShop.SHOP.lSkinsSelected[0];
			s2 = pShop.SHOP.lSkinsSelected[1];
			s3 = pShop.SHOP.lSkinsSelected[2];
		}

		setHeroSkin(s1);
		setHatSkin(s2);
		setBalloonSkin(s3);
	}

	public void setHeroSkin(int skinNum_)
	{
		skinNum = skinNum_;
		for (int j = 0; j < transform.childCount; j++)
		{
			GameObject item = transform.GetChild(j).gameObject;
			if (item.GetComponent<pHeroPart>())
			{
				pHeroPart part = item.GetComponent<pHeroPart>();
				if (part is pHat) continue;
				if (part is pBalloon) continue;
				part.setSkin(skinNum);
			}
		}

		// Skin 5 shows frame 2 of the face; pHead also skips face animations for this skin.
		if (skinNum == 5)
        {
			head.face.gotoAndStop("aFaceSkin", 2);
		}
		else
        {
			head.face.gotoAndStop("aFaceSkin", 1);
		}
	}

	public void setHatSkin(int skinNum_)
    {
		// References are looked up here on demand when init has not yet filled them.
		if (!hat) init();
		hat.setSkin(skinNum_);
	}

	public void setBalloonSkin(int skinNum_)
    {
		if (!balloonR) init();

		// The left balloon always keeps skin 1; only the right one takes the chosen skin.
		balloonL.setSkin(1);
		balloonR.setSkin(skinNum_);
	}

	void removePhysics()
	{
		for (int j = 0; j < transform.childCount; j++)
		{
			GameObject item = transform.GetChild(j).gameObject;
			if (item.GetComponent<Rigidbody2D>())
			{
				item.GetComponent<Rigidbody2D>().simulated = false;
			}
		}
	}
}
