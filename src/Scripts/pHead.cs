/*
 * The hero's head, which hangs from up to two balloons. Only the instance whose grandparent is
 * named MAIN registers as the static HEAD and runs the per-step logic. That logic tracks climbed
 * distance and the saved best, ramps heroSpeed until the generator starts, and periodically
 * unbalances the balloon gravities. Losing the last balloon leads to fall and, two seconds later,
 * lostGame.
 */
using UnityEngine;

public class pHead : pHeroPart
{
    public static pHead HEAD;

    public string state = "init";

    public GameObject balloonL;
    public GameObject balloonR;

    public pBalloon bL;
    public pBalloon bR;

    public pFace face;

    public int balloonsCount = 2;
    int balloonDir = 1;

    public float distance;
    public static float distanceBest;
    float lastY;
    int fRand = 0;

	public Vector3 lastHeadPos;

	public float heroSpeed = 0;
	float heroSpeed0 = 1.75f;

	protected override void Start()
	{
		base.Start();

		if (transform.parent.parent.name != "MAIN") return;

		HEAD = this;

		bL = balloonL.GetComponent<pBalloon>();
		bR = balloonR.GetComponent<pBalloon>();

		lastY = transform.position.y;

		lastHeadPos = transform.position;

		distance = pGame.GAME.distanceCont;
		// The best distance is stored per game mode, keyed by appending the mode to the name.
		distanceBest = pSaver.saver().loadFloat("distanceBest" + pGame.GAME.mode);
	}

	public override void destroy()
	{
		HEAD = null;

		base.destroy();
	}

	void FixedUpdate()
    {
		if (transform.parent.parent.name != "MAIN") return;

		// Only upward motion adds to distance, and the record is saved on every step in which it
		// is exceeded.
		if (transform.position.y > lastY)
        {
			distance += transform.position.y - lastY;
			if (distance > distanceBest)
            {
				distanceBest = distance;
				pSaver.saver().saveFloat("distanceBest" + pGame.GAME.mode, distanceBest);
			}
		}
		lastY = transform.position.y;

		// Starting from 0, the ramp takes about 175 steps. Once it passes the cap it is clamped
		// and ready() runs, after which this branch no longer fires.
		if (heroSpeed < heroSpeed0)
        {
			heroSpeed += 0.01f;
			if (heroSpeed > heroSpeed0)
            {
				heroSpeed = heroSpeed0;
				ready();
			}
        }

		if (balloonsCount > 0)
		{
			fRand++;
			// Intervals vary because fcRand1 and fcRand2 are re-randomized and these tests take
			// the running counter modulo the current value.
			if (fRand % fcRand1 == 0)
			{
				randBalloons1();
			}
			if (fRand % fcRand2 == 0)
			{
				randBalloons2();
			}
		}

		checkGlad();
	}

	int fcRand1 = 120;
	int fcRand2 = 30;

	void ready()
    {
		state = "normal";
		if (pGen.GEN)
		{
			pGen.GEN.startGen();
		}
	}

	void randBalloons1()
    {
		if (pGen.GEN && pGen.GEN.currentGroup && pGen.GEN.currentGroup.isTutorial) return;

		if (balloonsCount == 1) return;

		// mul is 1.2 to 1.4 and is inverted on alternate calls, so the stronger pull swaps sides.
		// For example, mul 1.25 gives left 0.8x and right 1.25x of startG, then the reverse.
		float mul = 1.2f + Random.value * 0.2f;
		if (balloonDir == 1) mul = 1 / mul;
		balloonDir *= -1;

		if (balloonL) balloonL.GetComponent<Rigidbody2D>().gravityScale = bL.startG * mul;
		if (balloonR) balloonR.GetComponent<Rigidbody2D>().gravityScale = bR.startG / mul;

		fcRand1 = (int)(120 * (0.9f + Random.value * 0.2f));
	}

	void randBalloons2()
    {
		if (pGen.GEN && pGen.GEN.currentGroup && pGen.GEN.currentGroup.isTutorial) return;

		if (balloonsCount == 1)
        {
			randHead();
			return;
		}

		if (balloonL) balloonL.GetComponent<Rigidbody2D>().gravityScale *= (0.95f + Random.value * 0.1f);
		if (balloonR) balloonR.GetComponent<Rigidbody2D>().gravityScale *= (0.95f + Random.value * 0.1f);

		fcRand2 = (int)(40 * (0.9f + Random.value * 0.2f));
	}

	void randHead()
    {
		// A sideways impulse of up to twice the mass in either direction, used only while one
		// balloon remains.
		Vector2 v = new Vector2(GetComponent<Rigidbody2D>().mass * (-1 + Random.value * 2) * 2, 0);
		GetComponent<Rigidbody2D>().AddForce(v, ForceMode2D.Impulse);
	}

	/// <summary>
	/// A balloon matching neither bL nor bR changes nothing. The survivor's startG is multiplied by
	/// 1.95 and applied at once.
	/// </summary>
	public void burstBalloon(pBalloon balloon)
    {
		if (balloon == bL)
        {
			balloonsCount--;
			balloonL = null;
			bL = null;
			if (bR)
			{
				bR.startG *= 1.95f;
				bR.GetComponent<Rigidbody2D>().gravityScale = bR.startG;
			}
		}
		else
        if (balloon == bR)
        {
			balloonsCount--;
			balloonR = null;
			bR = null;
			if (bL)
			{
				bL.startG *= 1.95f;
				bL.GetComponent<Rigidbody2D>().gravityScale = bL.startG;
			}
		}

		if (balloonsCount == 0)
		{
			fall();
			return;
		}
	}

	bool isFall = false;
	void fall()
    {
		if (isFall) return;
		isFall = true;
		if (pHero.HERO.skinNum != 5)
		{
			face.playAnim("aFaceFall");
			face.fall();
		}

		pMedia.media().playSound(gameObject, "mHeroFall");
		Invoke("lostGame", 2);
	}
	void lostGame()
    {
		pGame.GAME.lostGame();
	}

	/// <summary>
	/// Returns the head while both balloons remain or none do; with one left, returns that balloon.
	/// </summary>
	public pObj getTarget()
	{
		if (bL && bR)
        {
			return this;
        }
        else
        {
			if (bL)
			{
				return bL;
			}
			else
            if (bR)
            {
				return bR;
			}
		}

		return this;
	}

	public void goGloomy()
	{
		if (isFall) return;

		if (face.isEyesHidden)
        {
			return;
        }

		if (blockGloomy) return;
		blockGloomy = true;
		Invoke("resetBlockGloomy", 3 + Random.value * 1);

		if (pHero.HERO.skinNum != 5)
        {
			face.playAnim("aFaceGloomy");
			face.hideEyes();
		}

		pMedia.media().playSound(gameObject, "mHeroGloomy");
	}

	bool blockGloomy = false;
	void resetBlockGloomy()
	{
		blockGloomy = false;
	}

	void checkGlad()
	{
		if (!pGen.GEN || !pGen.GEN.currentGroup) return;

		// Fires only after group 2, in a group whose name starts with g00_01, within 6 units
		// vertically of that group's second child.
		if (pGen.GEN.groupNum > 2 && pGen.GEN.currentGroup.name.IndexOf("g00_01") == 0)
        {
			if (pGen.GEN.currentGroup.transform.childCount >= 2)
			{
				GameObject marker = pGen.GEN.currentGroup.transform.GetChild(1).gameObject;
				if (Mathf.Abs((transform.position - marker.transform.position).y) < 6)
				{
					goGlad();
				}
			}
        }
    }

	void goGlad()
	{
		if (isFall) return;

		if (blockGlad) return;
		// The 5-second block is set before the groupNumCont check, so a skipped reaction still
		// blocks later ones.
		blockGlad = true;
		Invoke("resetBlockGlad", 5);

		if (pGen.GEN.groupNumCont == pGen.GEN.groupNum) return;

		if (pHero.HERO.skinNum != 5)
		{
			face.playAnim("aFaceGlad");
			face.hideEyes();
		}

		pMedia.media().playSound(gameObject, "mHeroGlad");
	}

	bool blockGlad = false;
	void resetBlockGlad()
	{
		blockGlad = false;
	}
}
