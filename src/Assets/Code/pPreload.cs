/*
 * Shows the splash for three seconds, then starts the main menu intro and plays the hide
 * animation. preloadHidden destroys the first child whenever it is called.
 */
using UnityEngine;


/* pPreload.cs */
public class pPreload : pObj {
    protected override void Start() {
        base.Start();

        Application.targetFrameRate = 300;
        QualitySettings.vSyncCount = 1;


        Invoke("hide", 3.0f);
    }
    void hide() {
        pMainMenu.MENU.init();
        playAnim("aPreloadHide", 1.0f);
    }
    public void preloadHidden() {
        Destroy(transform.GetChild(0).gameObject);
    }
}
