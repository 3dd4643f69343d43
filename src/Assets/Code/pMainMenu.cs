/*
 * Controls the main menu. After the preloader calls init, the menu animation and menu music start,
 * and open later returns to the menu with that animation jumped forward. The play button covers
 * the screen with the foreground dim and switches to pLocation in bPlay_dim. The info and GDPR
 * panels follow one pattern: the background dim disables the menu buttons, the panel animates
 * open, and closing schedules a delayed deactivation that a reopen cancels.
 */
using UnityEngine;

using UnityEngine.UI;


/* pMainMenu.cs */
public class pMainMenu : pObj {
    public static pMainMenu MENU;

    private pObj animObj;

    public pObj menuInfo;
    public pObj menuGDPR;


    protected override void Start() {
        base.Start();

        MENU = this;

        menuInfo.gameObject.SetActive(false);
        menuGDPR.gameObject.SetActive(false);

        // Takes the second child of this object, so changing the child order breaks init and open.
        animObj = transform.GetChild(1).GetComponent<pObj>();
    }


    public void init() {
        animObj.playAnim("aMainMenu", 1.0f);

        pMedia.media().playMusic("mMenu");
    }

    public void open() {
        gameObject.SetActive(true);

        // Jumps to frame 120 of the intro animation, so returning to the menu does not replay it
        // from the start.
        animObj.gotoAndStop("aMainMenu",120);

        pMedia.media().playMusic("mMenu");
    }
    public void close() {
        gameObject.SetActive(false);
    }


    public void bPlay() {
        pDim.DIM_FG.showDimFg(gameObject, bPlay_dim);

        pMedia.media().playSound(gameObject, "mClick01");

        if (pAds.ADS) {
            pAds.ADS.showInterstitial(true);
        }
    }
    public void bPlay_dim() {
        pDim.setButtons(gameObject, true);
        close();

        pLocation.LOCATION.open();

        pDim.DIM_FG.hideDimFg();
    }


    public void bGDPR() {
        // Stops a pending gdprClosed, so a quick reopen is not hidden by the previous close.
        CancelInvoke("gdprClosed");

        pDim.DIM_BG.showDimBg(gameObject);

        menuGDPR.gameObject.SetActive(true);
        menuGDPR.playAnim("aGDPROpen", 1.0f);

        pMedia.media().playSound(gameObject, "mClick01");
    }
    public void closeGDPR() {
        pDim.DIM_BG.hideDimBg(gameObject);

        menuGDPR.playAnim("aGDPRClose", 1.0f);
        // The delay gives the close animation one second before the panel is deactivated.
        Invoke("gdprClosed", 1.0f);

        pMedia.media().playSound(gameObject, "mClick01");
    }
    public void gdprClosed() {
        menuGDPR.gameObject.SetActive(false);
    }


    public void bInfo() {
        CancelInvoke("infoClosed");

        pDim.DIM_BG.showDimBg(gameObject);

        menuInfo.gameObject.SetActive(true);
        menuInfo.playAnim("aInfoOpen", 1.0f);

        pMedia.media().playSound(gameObject, "mClick01");
    }
    public void closeInfo() {
        pDim.DIM_BG.hideDimBg(gameObject);

        menuInfo.playAnim("aInfoClose", 1.0f);
        Invoke("infoClosed", 1.0f);

        pMedia.media().playSound(gameObject, "mClick01");
    }
    public void infoClosed() {
        menuInfo.gameObject.SetActive(false);
    }

    public void bTw() {
        Application.OpenURL("https://twitter.com/RenvivanGames");

        pMedia.media().playSound(gameObject, "mClick01");
    }
    public void bFb() {
        Application.OpenURL("https://facebook.com/RenvivanGames");

        pMedia.media().playSound(gameObject, "mClick01");
    }
    public void bRenvivanCom() {
        Application.OpenURL("http://www.renvivan.com");

        pMedia.media().playSound(gameObject, "mClick01");
    }

    public void bGDPRGoogle() {
        Application.OpenURL("https://www.google.com/about/company/user-consent-policy.html");

        pMedia.media().playSound(gameObject, "mClick01");
    }
    public void bGDPRRenvivan() {
        Application.OpenURL("http://www.renvivan.com/pp.html");

        pMedia.media().playSound(gameObject, "mClick01");
    }
    public void bGDPRAgree() {
        // Agreeing only closes the panel; no flag is stored here.
        closeGDPR();
    }


    public void bRemoveAds() {
        pMedia.media().playSound(gameObject, "mClick02");
    }
    public void removeAdsPurchased() {
        pSaver.saver().saveInt("removeAds",1);
        pMedia.media().playSound(gameObject, "mAchieve01");
    }
}
