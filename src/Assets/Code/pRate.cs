/*
 * Shows the rating prompt. open plays its show animation and, 1.5 seconds later, starts fading in
 * the decline button over 45 physics steps, the same fade that pContinue uses. close cancels a
 * pending reveal.
 */
using UnityEngine;

using UnityEngine.UI;


/* pRate.cs */
public class pRate : pObj {
    public static pRate RATE;

    public Button bNoThanks;


    private float fShow = -1;
    private float fcShow = 45;


    protected override void Start() {
        base.Start();
        RATE = this;
        gameObject.SetActive(false);

        bNoThanks.gameObject.SetActive(false);
    }

    public void open() {
        gameObject.SetActive(true);
        pDim.setButtons(gameObject, true);

        bNoThanks.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        fShow = -1;

        Invoke("showButton", 1.5f);
        playAnim("aRateShow", 1.0f);
    }
    public void close() {
        CancelInvoke();
        gameObject.SetActive(false);
    }



    private void showButton() {
        fShow = 0;
        bNoThanks.gameObject.SetActive(true);
    }

    /// <summary>
    /// FixedUpdate runs at the fixed timestep, so the fade lasts 45 steps, which is 0.9 s at the
    /// default 0.02 s step.
    /// </summary>
    private void FixedUpdate() {
        if (fShow >= 0) {
            fShow++;
            if (fShow > fcShow) {
                fShow = -1;
                return;
            }
            bNoThanks.GetComponent<Image>().color = new Color(1, 1, 1, fShow/fcShow);
        }
    }
}
