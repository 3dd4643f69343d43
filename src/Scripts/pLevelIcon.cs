/*
 * A level selector button. init labels it from zero-based indices, so 0 and 2 give g01_03.
 * openLevel passes the indices to the generator's debug fields and closes the selector.
 */
using UnityEngine;
using UnityEngine.UI;

public class pLevelIcon : MonoBehaviour
{
	public Text tLabel;
	public int ii, jj;
	public void init(int ii_, int jj_)
    {
		ii = ii_;
		jj = jj_;

		string label = "g" + (ii + 1).ToString("D2") + "_" + (jj + 1).ToString("D2");
		tLabel.text = label;
	}

	public void openLevel()
    {
		if (!pGame.GAME) return;

		pGen.GEN.rDebug = ii;
		pGen.GEN.rrDebug = jj;

		pGame.GAME.closeSelector();
	}
}
