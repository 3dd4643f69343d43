/*
 * Runs the mode-selection screen, which shows the current mode's name, best distance, neighbouring
 * mode names and background. From here the player can start a run, browse modes, open options or
 * the shop, share or rate. Screen changes go through the foreground dim: a button calls showDimFg
 * with a follow-up method, and that method re-enables buttons, switches screens and calls
 * hideDimFg. The options and shop panels use the background dim instead.
 */
using UnityEngine;

using UnityEngine.UI;


/* pLocation.cs */
public class pLocation : pObj {
    public static pLocation LOCATION;

    public pObj menuOptions;

    public Text tLocName;

    public Text tLocBest;

    public Text tLocNext;
    public Text tLocPrev;

    public Button bLocNext;
    public Button bLocPrev;

    public Button bPlay;
    public Text tComingSoon;

    public GameObject bg;
    public Sprite[] lSpritesBg;


    public Button bMusic;
    public Button bSound;


    protected override void Start() {
        LOCATION = this;

        base.Start();

        pMedia.media().initMutes(bMusic, bSound);

        gameObject.SetActive(false);
        menuOptions.gameObject.SetActive(false);
    }

    public void open() {
        gameObject.SetActive(true);

        // Calls updateInfo_dim directly rather than updateInfo, so opening refreshes the labels
        // without starting a new foreground dim.
        updateInfo_dim();
    }
    public void close() {
        gameObject.SetActive(false);
    }


    public void bPlayGame() {
        // Without a pGame instance no run starts, but the click sound still plays.
        if (pGame.GAME) {
            pDim.DIM_FG.showDimFg(gameObject, bPlay_dim);
        }

        pMedia.media().playSound(gameObject, "mClick01");
    }
    public void bPlay_dim() {
        pDim.setButtons(gameObject, true);
        close();

        pGame.GAME.startGame(false);

        pDim.DIM_FG.hideDimFg();


        // Shows an interstitial on every third run, when runNum is 2, 5, 8 and so on.
        if ((pGame.GAME.runNum % 3) == 2) {
            pAds.ADS.showInterstitial(false);
        }
    }


    public void bBack() {
        closeLoc();
        pMedia.media().playSound(gameObject, "mClick01");
    }

    void closeLoc() {
        pDim.DIM_FG.showDimFg(gameObject, closeLoc_dim);
    }
    void closeLoc_dim() {
        pDim.setButtons(gameObject, true);
        close();

        pMainMenu.MENU.open();

        pDim.DIM_FG.hideDimFg();
    }

    public void bOptions() {
        // Cancels an optionsClosed left pending by a recent close; otherwise it would deactivate
        // the panel that was just reopened.
        CancelInvoke("optionsClosed");

        pDim.DIM_BG.showDimBg(gameObject);

        menuOptions.gameObject.SetActive(true);
        menuOptions.playAnim("aOptionsOpen", 1.0f);

        pMedia.media().playSound(gameObject, "mClick01");
    }
    public void closeOptions() {
        pDim.DIM_BG.hideDimBg(gameObject);

        menuOptions.playAnim("aOptionsClose", 1.0f);
        // The delay lets the close animation play before the panel is deactivated.
        Invoke("optionsClosed", 1.25f);

        pMedia.media().playSound(gameObject, "mClick01");
    }
    public void optionsClosed() {
        menuOptions.gameObject.SetActive(false);
    }


    public void bShop() {
        pDim.DIM_BG.showDimBg(gameObject);

        pShop.SHOP.openShop();

        pMedia.media().playSound(gameObject, "mClick01");
    }


    public void bClearProgress() {
        // Clears both stored bests, then reloads the current mode's value, so the label shows
        // whatever loadFloat returns for a cleared key.
        pSaver.saver().clearKey("distanceBest1");
        pSaver.saver().clearKey("distanceBest2");

        int mode = pGame.GAME.mode;
        float distanceBest = pSaver.saver().loadFloat("distanceBest"+mode);
        tLocBest.text = "Best: "+(int)distanceBest+" m";

        pMedia.media().playSound(gameObject, "mClick02");
    }



    /// <summary>
    /// updateInfo_dim runs as the dim callback, so the mode change is applied while the screen is
    /// covered.
    /// </summary>
    void updateInfo() {
        if (!pGame.GAME) return;

        pDim.DIM_FG.showDimFg(gameObject, updateInfo_dim);
    }
    void updateInfo_dim() {
        int mode = pGame.GAME.mode;
        int modesCount = pGame.GAME.modesCount;

        // Modes are 1-based, while lModeNames and lSpritesBg are 0-based, hence mode-1.
        tLocName.text = pGame.GAME.lModeNames[mode-1];

        float distanceBest = pSaver.saver().loadFloat("distanceBest"+mode);
        tLocBest.text = "Best: "+(int)distanceBest+" m";


        // Neighbours wrap around; with 3 modes, mode 3 shows mode 1 as next and mode 1 shows mode
        // 3 as previous.
        int modeN = mode+1;
        if (modeN > modesCount) modeN = 1;
        int modeP = mode-1;
        if (modeP < 1) modeP = modesCount;

        tLocNext.text = pGame.GAME.lModeNames[modeN-1];
        tLocPrev.text = pGame.GAME.lModeNames[modeP-1];

        if (mode == 3) { // 3rd mode not opened
            tComingSoon.gameObject.SetActive(true);
            bPlay.gameObject.SetActive(false);
        } else {
            tComingSoon.gameObject.SetActive(false);
            bPlay.gameObject.SetActive(true);
        }

        bg.GetComponent<SpriteRenderer>().sprite = lSpritesBg[mode-1];

        // The music track name is built from the mode number; for example, mode 2 gives mGame02.
        pMedia.media().playMusic("mGame0"+mode);



        // Re-enables the buttons that showDimFg disabled before the callback ran.
        pDim.setButtons(gameObject, true);
        pDim.DIM_FG.hideDimFg();
    }
    public void bNextLoc() {
        if (pGame.GAME) pGame.GAME.nextMode();

        updateInfo();

        pMedia.media().playSound(gameObject, "mClick02");
    }
    public void bPrevLoc() {
        if (pGame.GAME) pGame.GAME.prevMode();

        updateInfo();

        pMedia.media().playSound(gameObject, "mClick02");
    }

    public void muteMusic() {
        pMedia.media().muteMusic(bMusic);
        pMedia.media().playSound(gameObject, "mClick02");
    }
    public void muteSound() {
        pMedia.media().muteSound(bSound);
        pMedia.media().playSound(gameObject, "mClick02");
    }



    public void bRate() {
        Application.OpenURL("market://details?id=com.renvivan.PRU");

        // The rate flag is kept both on pGame and in saved data.
        pGame.GAME.isRateClicked = true;
        pSaver.saver().saveInt("isRateClicked",1);
    }

    public void bShare() {
        string storeLink = "https://play.google.com/store/apps/details?id=com.renvivan.PRU";
        // Opens the system share sheet with a promotional text and the store link.
        NativeShare.Share("Check out the cool game #PanchoRiseUp :)"+"\n\n"+storeLink, null, null, "", "text/html", false, "Select sharing app");
    }
}
