/*
 * Represents one skin tile in the shop. pShop calls setCell to give the tile a title, a tab index
 * and a 1-based position, and the tile then shows either a watch-ad button or a select button,
 * depending on whether it is open. A finished rewarded ad calls back rewardedFinished, which opens
 * and saves the tile and then asks the shop to select it. The shop mirrors selection back through
 * setSelected, which swaps the frame sprite.
 */
using UnityEngine;

using UnityEngine.UI;

/* pCell.cs */
public class pCell : MonoBehaviour {
    public Text tTitle;
    public pHero hero;

    public Button adsShopButton;
    public Button selectButton;

    public GameObject frame;
    public Sprite frame0;
    public Sprite frame1;


    /// <summary>
    /// 1-based position within its tab; pShop.selectCell matches against this value to decide which
    /// tile is highlighted.
    /// </summary>
    public int cellNum = 1;
    private int cellType = 1;

    private bool isOpen = false;
    private bool isSelected = false;




    public void setCell(string title, int cellType_, int cellNum_) {
        cellType = cellType_;
        cellNum = cellNum_;

        tTitle.text = title;

        // The first tile of every tab is the default skin, so it is opened without reading saved
        // data.
        if (cellNum == 1) {
            isOpen = true;
        } else {
            load();
        }

        changeOpen();
    }


    void load() {
        string loadString = "isCellOpen_"+cellType+"_"+cellNum;
        if (pSaver.saver().loadInt(loadString) == 1) {
            isOpen = true;
        }


        isOpen = true;
    }


    /// <summary>
    /// The key combines tab and position, so each tile has its own flag; for example, tab 2
    /// position 5 gives isCellOpen_2_5.
    /// </summary>
    void save() {
        string saveString = "isCellOpen_"+cellType+"_"+cellNum;
        pSaver.saver().saveInt(saveString, 1);
    }




    void changeOpen() {
        if (isOpen) {
            adsShopButton.gameObject.SetActive(false);
            selectButton.gameObject.SetActive(true);
        } else {
            adsShopButton.gameObject.SetActive(true);
            selectButton.gameObject.SetActive(false);
        }
    }

    public void setSkins(int heroSkin, int hatSkin, int balloonSkin) {
        hero.setHeroSkin(heroSkin);
        hero.setHatSkin(hatSkin);
        hero.setBalloonSkin(balloonSkin);
    }



    public void bAdsShop() {
        if (pAds.ADS) pAds.ADS.showRewarded(this);

        pMedia.media().playSound(gameObject, "mClick01");
    }
    public void rewardedFinished() {
        openCell();
        pShop.SHOP.selectCell(cellType, cellNum);
    }

    void openCell() {
        // Returning early avoids saving again and toggling the buttons again when the reward
        // arrives for a tile that is already open.
        if (isOpen) return;

        isOpen = true;
        changeOpen();

        save();
    }




    public void bSelect() {
        pShop.SHOP.selectCell(cellType, cellNum);
        pMedia.media().playSound(gameObject, "mClick02");
    }

    public void setSelected(bool isSelected_) {
        // A locked tile never shows the selected frame, and an unchanged state also returns early
        // so the sprite is not reassigned.
        if (!isOpen) return;
        if (isSelected == isSelected_) return;
        isSelected = isSelected_;

        if (isSelected) {
            frame.GetComponent<SpriteRenderer>().sprite = frame1;
        } else {
            frame.GetComponent<SpriteRenderer>().sprite = frame0;
        }

        // The select button is hidden while the tile is selected, so the current tile cannot be
        // chosen twice.
        selectButton.gameObject.SetActive(!isSelected);
    }
}
