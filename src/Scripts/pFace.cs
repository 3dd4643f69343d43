/*
 * Moves a face's two pupils together. They glide to a random offset from their rest positions over
 * fcMove physics steps, hold for fcNoMove steps, then glide again. fMove and fNoMove act as a
 * two-phase counter in which -1 marks the phase that is not running. hideEyes and showEyes toggle
 * the eye objects and the pupils, and each does nothing if the face is already in the requested
 * state.
 */
using UnityEngine;

public class pFace : pObj
{
	float fMove = 0;
	float fcMove = 60;
	float fNoMove = -1;
	float fcNoMove = 30;

	public GameObject pupil1;
	public GameObject pupil2;

	public pEyes eyes;

	Vector3 p1_0;
	Vector3 p1_1;
	Vector3 p1_2;
	Vector3 p2_0;
	Vector3 p2_1;
	Vector3 p2_2;

	protected override void Start()
	{
		base.Start();
		p1_0 = p1_1 = p1_2 = pupil1.transform.localPosition;
		p2_0 = p2_1 = p2_2 = pupil2.transform.localPosition;
		rand();
	}

	void rand()
	{
		fcMove = 40 + Random.value * 60;
		fcNoMove = 40 + Random.value * 60;
		p1_1 = p1_2;
		p2_1 = p2_2;
		float dx = -0.045f + Random.value * 0.09f;
		// Both pupils share one offset, x in [-0.045, 0.045] and y in [-0.02, 0.035]. It is
		// measured from rest, so drift never accumulates.
		float dy = -0.02f + Random.value * 0.055f;
		p1_2 = p1_0 + new Vector3(dx, dy);
		p2_2 = p2_0 + new Vector3(dx, dy);
	}

	void FixedUpdate()
	{
		stepMove();
	}

	void stepMove()
	{
		if (fMove >= 0)
		{
			fMove++;
			if (fMove > fcMove)
			{
				fMove = -1;
				fNoMove = 0;
				rand();
			}
			else
			{
				// This is linear interpolation; for example, fMove 30 of fcMove 60 puts the pupil
				// halfway from p1_1 to p1_2.
				Vector3 pupilPos1 = p1_1 + (p1_2 - p1_1) * (fMove / fcMove);
				Vector3 pupilPos2 = p2_1 + (p2_2 - p2_1) * (fMove / fcMove);
				pupil1.transform.localPosition = pupilPos1;
				pupil2.transform.localPosition = pupilPos2;
			}
		}
		else
		{
			if (fNoMove >= 0)
			{
				fNoMove++;
				if (fNoMove > fcNoMove)
				{
					fNoMove = -1;
					fMove = 0;
				}
			}
		}
	}

    public bool isEyesHidden = false;

    public void fall()
    {
		hideEyes();
    }

    public void hideEyes()
    {
        if (isEyesHidden) return;
		isEyesHidden = true;
		eyes.gameObject.SetActive(false);
		pupil1.SetActive(false);
		pupil2.SetActive(false);
    }

	public void showEyes()
    {
		if (!isEyesHidden) return;
		isEyesHidden = false;

		gotoAndStop("aFaceSkin", 1);
		eyes.gameObject.SetActive(true);
		pupil1.SetActive(true);
		pupil2.SetActive(true);
    }
}
