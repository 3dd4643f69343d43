/*
 * An item that turns fully transparent, once, when it scrolls below viewport height yHide, just
 * above the top edge by default. Debug groups skip both this and all pItem processing.
 */
using UnityEngine;

public class pMarker : pItem
{
	public float yHide = 1.05f;

	bool isHidden = false;

	protected override void FixedUpdate()
	{
		pGroup group = GetComponentInParent<pGroup>();
		if (group && group.isDebug) return;

		Vector3 p = Camera.main.WorldToViewportPoint(transform.position);
		if (p.y < yHide)
		{
			hide();
		}

		base.FixedUpdate();
	}

	void hide()
	{
		if (isHidden) return;
		isHidden = true;
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr)
		{
			Color c = sr.color;
			c.a = 0;
			sr.color = c;
		}
	}
}
