/*
 * Plays a blink animation after a randomly chosen number of physics steps. 30% of the time the
 * next wait is 25 to 35 steps at speed 1.25; otherwise it is 90 to 120 steps at speed 0.85.
 */
using UnityEngine;

public class pEyes : pObj
{
	float fBlink = 0;
	float fcBlink = 0;
	float blinkSpeed = 0;

	public string animName = "aEyesBlink";

	protected override void Start()
	{
		base.Start();
		rand();
	}

	void rand()
    {
		if (Random.value < 0.3f)
        {
			fcBlink = 25 + Random.value * 10;
			blinkSpeed = 1.25f;
		}
		else
        {
			fcBlink = 90 + Random.value * 30;
			blinkSpeed = 0.85f;
		}
	}

	void FixedUpdate()
	{
		fBlink++;
		if (fBlink >= fcBlink)
		{
			blink();
		}
		
	}

	void blink()
	{
		fBlink = 0;

		playAnim(animName, blinkSpeed);
		rand();
	}
}
