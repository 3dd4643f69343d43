/*
 * Acts as one shop tab button. Clicking it asks pShop to open this tab, and pShop then calls
 * setState on every tab, which swaps the sprite and disables the button while its tab is active.
 */
using UnityEngine;

using UnityEngine.UI;


/* pTab.cs */
public class pTab : MonoBehaviour {
    public Sprite sprite0;
    public Sprite sprite1;

    bool state = false;


    void Start() {

    }

    public void click() {
        pShop.SHOP.openTab(this);
        pMedia.media().playSound(gameObject, "mClick01");
    }

    public void setState(bool state_) {
        if (state == state_) return;
        state = state_;

        if (state) {
            GetComponent<Image>().sprite = sprite1;
        } else {
            GetComponent<Image>().sprite = sprite0;
        }

        GetComponent<Button>().interactable = (!state);
    }
}
