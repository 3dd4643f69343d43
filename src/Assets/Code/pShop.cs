/*
 * Runs the skin shop with three tabs, for clothes, hats and balloons, each backed by the pScroll
 * and the pTab at the same index. On the first open it fills each scroll with pCell tiles built
 * from the title arrays and selects tile 1. Afterwards, openTab shows one scroll and redraws its
 * preview heroes. lSkinsSelected holds the chosen 1-based skin for each tab, which selectCell
 * updates and updateScrollSkins uses to dress the previews.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;


/* pShop.cs */
public class pShop : pObj {
    public static pShop SHOP;

    public pCell cell0;

    public List<pScroll> lScrolls;

    public List<pTab> lTabs;


    /// <summary>
    /// lScrolls and lTabs must each hold at least this many entries, in the same order as llTitles.
    /// </summary>
    int tabCount = 3;

    string[] lTitlesClothes = {
        /*0*/  "Regular",
        /*1*/  "Rocker",
        /*2*/  "Soldier",
        /*3*/  "Sport",
        /*4*/  "Ninja",
        /*5*/  "Pirate",
        /*6*/  "Knight",
        /*7*/  "Sheikh",
        /*8*/  "Peace",
        /*9*/  "Adventurer"
    };
    string[] lTitlesHats = {
        /*0*/  "Regular",
        /*1*/  "Bunny",
        /*2*/  "Baseball",
        /*3*/  "Pompon",
        /*4*/  "Ear-flaps",
        /*5*/  "Pirate",
        /*6*/  "Crown",
        /*7*/  "Keffiyeh"
    };
    string[] lTitlesBalloons = {
        /*0*/  "Regular",
        /*1*/  "Smile 1",
        /*2*/  "Smile 2",
        /*3*/  "Smile 3",
        /*4*/  "Peace",
        /*5*/  "Flower",
        /*6*/  "Heart",
        /*7*/  "Lips",
        /*8*/  "Bomb",
        /*9*/  "Iyn Yan",
        /*10*/  "Radiation"
    };
    List<List<string>> llTitles = new List<List<string>>();
    /// <summary>
    /// Holds the chosen 1-based skin for each tab: index 0 is clothes, 1 is hats and 2 is balloons,
    /// matching the order built in Start.
    /// </summary>
    public int[] lSkinsSelected = {1, 1, 1};



    bool isInitScrolls = false;
    int tabNum = 0;


    protected override void Start() {
        base.Start();

        SHOP = this;

        gameObject.SetActive(false);


        // The order of these Add calls fixes the tab index that every method below relies on.
        llTitles.Add(new List<string>(lTitlesClothes));
        llTitles.Add(new List<string>(lTitlesHats));
        llTitles.Add(new List<string>(lTitlesBalloons));
    }

    public void openShop() {
        gameObject.SetActive(true);

        initScrolls();
        openTab(lTabs[0]);

        playAnim("aShopOpen", 1.0f);
    }


    public void bBack() {
        closeShop();
        pMedia.media().playSound(gameObject, "mClick01");
    }

    void closeShop() {
        playAnim("aShopClose", 1.0f);

        // Re-enables the location screen's buttons, which bShop disabled through showDimBg.
        pDim.DIM_BG.hideDimBg(pLocation.LOCATION.gameObject);
    }
    public void shopClosed() {
        gameObject.SetActive(false);
    }


    public void openTab(pTab tab) {
        // If tab is not in lTabs, tabNum stays 0, but every tab is still set inactive and every
        // scroll hidden.
        tabNum = 0;
        for (int i=0; i<tabCount; i++) {
            if (lTabs[i] == tab) {
                tabNum = i;
                lTabs[i].setState(true);
                lScrolls[i].show();
            } else {
                lTabs[i].setState(false);
                lScrolls[i].hide();
            }
        }


        updateScrollSkins(tabNum);
    }
    void Update() {
        // While the balloons tab is current, a scroll that has been deactivated is shown again and
        // its previews are redrawn.
        if (tabNum == 2) {
            if (!lScrolls[tabNum].gameObject.activeSelf) {
                lScrolls[tabNum].show();
                updateScrollSkins(tabNum);
            }
        }
    }



    void initScrolls() {
        // The guard stops tiles from being created again on every open.
        if (isInitScrolls) return;
        isInitScrolls = true;

        for (int i=0; i<tabCount; i++) {
            initScroll(i, llTitles[i]);

            // Marks tile 1 of each tab as the default choice.
            selectCell(i, 1);
        }
    }

    void initScroll(int tabNum, List<string> lTitles) {
        pScroll scroll = lScrolls[tabNum];

        int cellNum = 1;
        float px = 0;

        foreach (string title in lTitles) {
            pCell cell = Instantiate(cell0);
            cell.transform.SetParent(scroll.transform);
            cell.setCell(title, tabNum, cellNum);
            cellNum++;

            Vector3 p30 = cell.transform.localPosition;
            p30.x = px;
            // Tiles sit 400 units apart, so the 10 clothes tiles span x 0 to 3600, and pScroll
            // uses the last of these as its scroll limit.
            px += 400;
            p30.z = 0;
            cell.transform.localPosition = p30;

            cell.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    void updateScrollSkins(int tabNum) {
        pScroll scroll = lScrolls[tabNum];

        for (int i=0; i<scroll.transform.childCount; i++) {
            pCell cell = scroll.transform.GetChild(i).GetComponent<pCell>();

            if (tabNum == 0) {
                // Tile i previews skin i+1 in this tab's slot and the chosen skins in the other
                // slots; for example, tile 2 of the hats tab shows hat 3.
                cell.setSkins(i+1, lSkinsSelected[1], lSkinsSelected[2]);
            } else if (tabNum == 1) {
                cell.setSkins(lSkinsSelected[0], i+1, lSkinsSelected[2]);
            } else if (tabNum == 2) {
                cell.setSkins(lSkinsSelected[0], lSkinsSelected[1], i+1);
            }
        }
    }
    public void selectCell(int tabNum, int cellNum) {
        lSkinsSelected[tabNum] = cellNum;

        pScroll scroll = lScrolls[tabNum];

        for (int i=0; i<scroll.transform.childCount; i++) {
            pCell cell = scroll.transform.GetChild(i).GetComponent<pCell>();

            // Compares against each tile's 1-based cellNum; pCell.setSelected ignores locked
            // tiles.
            if (cell.cellNum == cellNum) {
                cell.setSelected(true);
            } else {
                cell.setSelected(false);
            }
        }
    }
}
