/*
 * Builds a grid of level icons inside a scroll. openSelector centres the selector on the camera,
 * shows the scroll, clears old icons and creates new ones from pGen.GEN.llGroups, while
 * closeSelector clears the icons and hides the scroll. Icons are laid out four per row, and lastx
 * and lasty carry over between groups.
 */
using UnityEngine;


/* pSelector.cs */
public class pSelector : MonoBehaviour {
    public static pSelector SEL;

    public GameObject icon0;
    public pScroll iconsScroll;
    public GameObject bg;

    float lastx = 0;
    float lasty = 0;


    void Start() {
        SEL = this;
    }


    public void openSelector() {
        bg.SetActive(true);

        Vector3 p30 = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.0f));
        p30.z = -99.5f;
        transform.position = p30;

        iconsScroll.show();
        clearIcons();
        initIcons();
    }

    public void closeSelector() {
        bg.SetActive(false);

        clearIcons();
        iconsScroll.hide();
    }

    private void clearIcons() {
        for (int i=0; i<iconsScroll.transform.childCount; i++) {
            // Destroy takes effect at the end of the frame, so childCount does not shrink during
            // the loop.
            Destroy(iconsScroll.transform.GetChild(i).gameObject);
        }
    }
    private void initIcons() {
        lastx = -2.90f;
        // Rows start relative to the camera's height, so the grid lines up with the current view.
        lasty = 5.40f + Camera.main.transform.position.y;

        if (pGame.GAME.mode > 1) {
            initIconsForMode( pGame.GAME.mode - 1-1 );
        } else {
            for (int i=0; i<pGen.GEN.llGroups.Count; i++) {
                initIconsForMode(i);
            }
        }
    }
    private void initIconsForMode(int i) {
        for (int j=0; j<pGen.GEN.llGroups[i].Count; j++) {
            GameObject icon_go = Instantiate(icon0);
            pLevelIcon icon = icon_go.GetComponent<pLevelIcon>();

            icon.transform.SetParent(iconsScroll.transform);
            icon.transform.position = new Vector3(lastx, lasty, -99.5f);

            /* init level icon */
            icon.init(i, j);

            // Columns fall at x -2.90, -0.96, 0.98 and 2.92; after every fourth icon, x resets and
            // y drops by 2.25.
            lastx += 1.94f;
            if (((j+1) % 4) == 0) {
                lastx = -2.90f;
                lasty -= 2.25f;
            }
        }
        // After each group, x resets and y drops by another 2.75, so a group of exactly 4 icons
        // ends 5.0 below its first row.
        lastx = -2.90f;
        lasty -= 2.75f;
    }
}
