/*
 * A base for game objects: destroy marks the object, calls destroy on each direct child that has
 * one (which recurses down) and then removes its own game object. The animation helpers do nothing
 * without an Animator; gotoAndStop freezes a clip at a frame, so frame 3 of a 10-frame clip at one
 * frame a second is normalised time 0.2.
 */
using UnityEngine;

public class pObj : MonoBehaviour
{
	public bool isDestroyed = false;

	protected int lastFrameNum = 1;

	protected virtual void Start()
	{
	}

	public virtual void destroy()
	{
		isDestroyed = true;

		for (int i = 0; i < transform.childCount; i++)
		{
			pObj child = transform.GetChild(i).GetComponent<pObj>();
			if (child) child.destroy();
		}

		Destroy(gameObject);
	}

	public void playAnim(string animName, float speed = 1)
	{
		Animator anim = GetComponent<Animator>();
		if (!anim) return;

		anim.enabled = true;
		anim.speed = speed;
		anim.Play(animName, -1, 0);
	}

	public void gotoAndStop(string animName, int frameNum)
	{
		Animator anim = GetComponent<Animator>();
		if (!anim) return;

		lastFrameNum = frameNum;
		foreach (AnimationClip clip in anim.runtimeAnimatorController.animationClips)
		{
			if (clip.name == animName)
			{
				anim.enabled = true;
				anim.speed = 0;
				anim.Play(animName, -1, (frameNum - 1) / (clip.length * clip.frameRate));
				return;
			}
		}
	}

	public void stopAnim()
	{
		Animator anim = GetComponent<Animator>();
		if (anim) anim.enabled = false;
	}

	public void setAnimSpeed(float speed)
	{
		Animator anim = GetComponent<Animator>();
		if (anim) anim.speed = speed;
	}
}
