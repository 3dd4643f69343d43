/*
 * Controls the round lifecycle and mode selection. Start loads the saved rate flag, adds one to
 * the stored launch count, registers three modes and hides the game screen. startGame resets the
 * circle, camera and background, replaces the hero, restarts generation and plays the music for
 * the mode. lostGame then picks a rate prompt, a continue offer or a return to the location
 * screen. Each choice passes through a dimming transition whose callback does the work. Continuing
 * restarts the round, keeps the old distance in distanceCont and moves the generator back three
 * groups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class pGame : MonoBehaviour
{
    public static pGame GAME;

    public int mode = 1;
    public List<string> lModeNames = new List<string>();
    bool isDebugGame;
    public GameObject mainParent;
    public GameObject hero0;

    public Text tInfo;
    public Text tInfoBest;
    public Text tMode;
    public GameObject bGodMode;
    public Canvas canvasMain;

    public GameObject bg;
    public Sprite[] lSpritesBg;

    public int modesCount;

    public bool godMode;

    float seconds;

    float timeScale;

    int runNumCont;

    public float distanceCont = 0;

    public bool isContinue = false;

    public int launchNum = 0;
    public int runNum = 0;
    public bool isRateClicked;

    void Start()
    {
        GAME = this;
        // A stored 0 means not clicked; any other value means clicked.
        isRateClicked = pSaver.saver().loadInt("isRateClicked") == 0 ? false : true;

        //launchNum computation
        launchNum = pSaver.saver().loadInt("launchNum");
        // launchNum counts launches across sessions; the rate prompt needs at least 2.
        launchNum++;
        pSaver.saver().saveInt("launchNum", launchNum);

        addMode("Mexico");
        addMode("Peru");
        addMode("Russia");
        initMode();

        gameObject.SetActive(false);

        //start DEBUG GAME
        if (isDebugGame)
        {
            startGame();
        }


        // Seeds Unity's random generator from the system tick count, so each launch gets a
        // different sequence.
        Random.InitState(System.Environment.TickCount);
    }

    public void open()
    {
        gameObject.SetActive(true);
        pDim.setButtons(gameObject, true);
    }

    public void close()
    {
        gameObject.SetActive(false);
    }

    //called once
    bool isInitFirst;
    public void initFirst()
    {
        if (isInitFirst)
        {
            return;
        }
        isInitFirst = true;

        pGen.GEN.initFirst();
    }

    public void addMode(string modeName)
    {
        // modesCount and lModeNames grow together, so the 1-based mode indexes lModeNames at mode
        // - 1.
        modesCount++;
        lModeNames.Add(modeName);
        updateMode();
    }

    void Update()
    {
        seconds += Time.deltaTime;

        if (pHead.HEAD)
        {
            tInfo.text = (int)pHead.HEAD.distance + " m";
            tInfoBest.text = "Best: " + (int)pHead.distanceBest + " m";
        }
    }

    void initMode()
    {
        mode = 1;
        updateMode();
    }

    public void startGame(bool isContinue_ = false)
    {
        // runNumCont counts every start, continues included, and drives the continue offer. runNum
        // is not saved and drives the rate prompt.
        runNumCont++;
        runNum++;

        open();

        initFirst();

        distanceCont = 0;

        if (pCircle.CIRCLE)
        {
            pCircle.CIRCLE.startGame();
        }
        if (pCamera.CAMERA)
        {
            pCamera.CAMERA.startGame();
        }
        if (pBg.BG)
        {
            pBg.BG.startGame();
        }

        createHero();

        pGen.GEN.startGame(isContinue_);
        seconds = 0;

        // The music track is picked by mode; for example, mode 2 plays mGame02.
        pMedia.media().playMusic("mGame0" + mode);

        Resources.UnloadUnusedAssets();

    }

    void createHero()
    {
        if (pHero.HERO)
        {
            pHero.HERO.destroy();
        }

        pHero.HERO = Instantiate<GameObject>(hero0).GetComponent<pHero>();
        pHero.HERO.transform.SetParent(mainParent.transform);
        Vector3 posScreenLeft = Camera.main.ViewportToWorldPoint(Vector3.zero);
        Vector3 posHero = pHero.HERO.transform.position;
        posHero.y = posScreenLeft.y;
        pHero.HERO.transform.position = posHero;

        pHero.HERO.startGame();
    }


    public void lostGame()
    {
        if (pGameCenter.GC)
        {
            pGameCenter.GC.sendScore((int)(pHead.distanceBest), mode);
        }

        isContinue = false;
        if (pHead.HEAD)
        {
            pHead.HEAD.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }

        if (isDebugGame)
        {
            Vector3 posCam = Camera.main.transform.position;
            posCam.x = 0;
            posCam.y = 0;
            Camera.main.transform.position = posCam;
            startGame();
        }
        else
        {
            // The rate prompt appears on the third run of a launch, from the second launch on, if
            // rating was never clicked. Otherwise a continue is offered on even-numbered starts
            // when the current group's difficulty is above 0. In every other case the game is
            // left.
            if (!isRateClicked && launchNum >= 2 && runNum == 3)
            {
                pDim.DIM_BG.showDimBg(gameObject);
                pRate.RATE.open();
            }
            else if (runNumCont % 2 == 0 && pGen.GEN.currentGroup && pGen.GEN.currentGroup.difficulty > 0)
            {
                // showCont runs as the callback of the foreground dim.
                pDim.DIM_FG.showDimFg(gameObject, showCont);
            }
            else
            {
                leaveGame();
            }
        }
    }

    public void showCont()
    {
        close();
        pContinue.CONT.open();
        pDim.DIM_FG.hideDimFg();
    }

    public void leaveGame()
    {
        pDim.DIM_FG.showDimFg(gameObject, leaveGame_dim);
    }

    public void bNoThanksCont()
    {
        leaveGameCont();
        pMedia.media().playSound(pContinue.CONT.gameObject, "mClick01");
    }

    public void leaveGameCont()
    {
        pDim.DIM_FG.showDimFg(pContinue.CONT.gameObject, leaveGame_dim);
    }

    public void bNoThanksRate()
    {
        leaveGameRate();
        pMedia.media().playSound(pContinue.CONT.gameObject, "mClick01");
    }

    public void leaveGameRate()
    {
        pDim.DIM_FG.showDimFg(pRate.RATE.gameObject, leaveGame_dim);
    }

    /// <summary>
    /// Callback of the leave dims: recentres the camera, closes the background dim, any continue or
    /// rate panels and this screen, then opens the location screen.
    /// </summary>
    public void leaveGame_dim()
    {
        Vector3 posCam = Camera.main.transform.position;
        posCam.x = 0;
        posCam.y = 0;
        Camera.main.transform.position = posCam;

        pDim.DIM_BG.close();
        if (pContinue.CONT)
        {
            pContinue.CONT.close();
        }
        if (pRate.RATE)
        {
            pRate.RATE.close();
        }
        close();
        pLocation.LOCATION.open();
        pDim.DIM_FG.hideDimFg();

        Resources.UnloadUnusedAssets();
    }

    public void bContinue()
    {
        bContinue_dim();
    }

    public void rewardedClosed()
    {
        pDim.DIM_FG.showDimFg(pContinue.CONT.gameObject, bContinue_dim);
    }

    public void bContinue_dim()
    {
        isContinue = true;
        pContinue.CONT.close();

        // Both values are read before startGame(true), which zeroes distanceCont and replaces the
        // hero. Losing in group 10 at 250 m resumes at group 7 with distanceCont 250.
        int groupNum = pGen.GEN.groupNum;
        float distance = pHead.HEAD.distance;

        startGame(true);
        pGen.GEN.groupNum = groupNum - 3;
        distanceCont = distance;

        pDim.DIM_FG.hideDimFg();
    }

    public void nextMode()
    {
        // Modes wrap: with 3 modes, next from 3 gives 1 and prev from 1 gives 3.
        mode++;
        if (mode > modesCount)
        {
            mode = 1;
        }
        setMode();
    }

    public void prevMode()
    {
        mode--;
        if (mode < 1)
        {
            mode = modesCount;
        }
        setMode();
    }

    void setMode()
    {
        updateMode();
        changeMode();
    }

    void changeMode()
    {
        if (pGen.GEN)
        {
            pGen.GEN.changeMode();
        }
    }

    void updateMode()
    {
        tMode.text = lModeNames[mode - 1];

        // The background changes only when lSpritesBg has an entry for this mode; otherwise the
        // previous sprite stays.
        if (lSpritesBg.Length >= mode)
        {
            bg.GetComponent<SpriteRenderer>().sprite = lSpritesBg[mode - 1];
        }
    }

    public void switchGodMode()
    {
        godMode = !godMode;

        // The button is tinted light and half-transparent when god mode is on and dark when it is
        // off. While it is on, pBalloon.burst ignores hits.
        if (godMode)
        {
            bGodMode.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        }
        else
        {
            bGodMode.GetComponent<Image>().color = new Color(0.18f, 0.18f, 0.18f, 0.3f);
        }
    }

    public void openSelector()
    {
        if (!pSelector.SEL)
        {
            return;
        }

        // Saves the current time scale for closeSelector, pauses with 0 and disables every button
        // under the main canvas.
        timeScale = Time.timeScale;
        Time.timeScale = 0;

        foreach (Button button in canvasMain.transform.GetComponentsInChildren<Button>())
        {
            button.enabled = false;
        }

        pSelector.SEL.openSelector();
    }

    public void closeSelector()
    {
        if (!pSelector.SEL)
        {
            return;
        }

        // Restores the saved time scale and the buttons, then starts a new game once the selector
        // closes.
        Time.timeScale = timeScale;

        foreach (Button button in canvasMain.transform.GetComponentsInChildren<Button>())
        {
            button.enabled = true;
        }

        pSelector.SEL.closeSelector();
        startGame();
    }
}
