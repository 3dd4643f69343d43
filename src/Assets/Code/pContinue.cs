/*
 * Shows the continue prompt with a 10-second countdown. open restarts the countdown and schedules
 * the fade-in of the decline button. tick counts down once a second and calls pGame.leaveGameCont
 * when it reaches zero. cancelClose stops only the countdown and leaves any fade running.
 */
using UnityEngine;

using UnityEngine.UI;

/* pContinue.cs */
public class pContinue : pObj {
    public static pContinue CONT;

    public pHero hero;

    public Button bNoThanks;

    public Text tTimer;


    private int timeLeft = 10;
    private float fShow = -1;
    /// <summary>
    /// Number of physics steps the fade lasts; fShow is -1 whenever no fade is running.
    /// </summary>
    private float fcShow = 45;


    protected override void Start() {
        base.Start();

        CONT = this;
        gameObject.SetActive(false);

        bNoThanks.gameObject.SetActive(false);
    }

    public void open() {
        gameObject.SetActive(true);
        pDim.setButtons(gameObject, true);

        hero.startGame();

        bNoThanks.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        fShow = -1;

        timeLeft = 10;
        tTimer.enabled = true;
        tTimer.text = ""+timeLeft;

        Invoke("showButton", 2.0f);
        Invoke("tick", 1.0f);
    }
    public void close() {
        // Cancels both a pending tick and a pending showButton, so the next open starts from a
        // clean schedule.
        CancelInvoke();
        gameObject.SetActive(false);
    }



    private void tick() {
        timeLeft--;
        tTimer.text = ""+timeLeft;

        if (timeLeft <= 0) {
            pGame.GAME.leaveGameCont();
        } else {
            Invoke("tick", 1.0f);
        }
    }

    private void showButton() {
        fShow = 0;
        bNoThanks.gameObject.SetActive(true);
    }

    private void FixedUpdate() {
        if (fShow >= 0) {
            fShow++;
            if (fShow > fcShow) {
                fShow = -1;
                return;
            }
            // Alpha rises linearly with the step count; for example, step 9 of 45 gives 0.2.
            bNoThanks.GetComponent<Image>().color = new Color(1, 1, 1, fShow/fcShow);
        }
    }

    public void cancelClose() {
        CancelInvoke("tick");
        tTimer.enabled = false;
    }
}
