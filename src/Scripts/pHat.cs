/*
 * A hero part with no behaviour beyond what pHeroPart gives it.
 */
using UnityEngine;

public class pHat : pHeroPart
{
	protected override void Start()
	{
		base.Start();
	}
}
