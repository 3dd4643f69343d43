/*
 * Drives two full-screen fade overlays, and Start assigns each object to a role by its name.
 * showDimFg stores a delegate that dimCallback later runs, which lets callers swap screens while
 * the view is covered; hideDimFg then reveals it. The background dim only plays its animation and
 * toggles the buttons of the screen behind it.
 */
using UnityEngine;
using System;

using UnityEngine.UI;

/* pDim.cs */
public class pDim : pObj {
    public delegate void dimDelegate();

    public static pDim DIM_FG;
    public static pDim DIM_BG;

    private dimDelegate dimDlg = null;


    protected override void Start() {
        base.Start();

        // IndexOf returns 0 when the name starts with BG, so only a name with BG after its first
        // character becomes the background overlay.
        if (name.IndexOf("BG") > 0) {
            DIM_BG = this;
        } else {
            DIM_FG = this;
        }

        stopAnim();
        close();
    }
    public void close() {
        gameObject.SetActive(false);
    }

    public void showDimFg(GameObject dimParent, dimDelegate dlg) {
        gameObject.SetActive(true);

        dimDlg = dlg;
        playAnim("aDim", 1.0f);

        if (dimParent) setButtons(dimParent, false);
    }
    public void hideDimFg() {
        playAnim("aDimHide", 1.0f);
    }
    public void dimCallback() {
        dimDlg();
    }

    public void showDimBg(GameObject dimParent) {
        gameObject.SetActive(true);

        playAnim("aDimBg", 1.0f);
        setButtons(dimParent, false);
    }
    public void hideDimBg(GameObject dimParent) {
        gameObject.SetActive(true);

        playAnim("aDimBgHide", 1.0f);
        setButtons(dimParent, true);
    }

    /// <summary>
    /// Covers nested buttons as well, but the default GetComponentsInChildren overload skips
    /// inactive children.
    /// </summary>
    public static void setButtons(GameObject dimParent, bool isInteractable) {
        Button[] buttons = dimParent.GetComponentsInChildren<Button>();
        foreach (Button button in buttons) {
            button.interactable = isInteractable;
        }
    }
}
