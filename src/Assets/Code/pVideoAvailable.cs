/*
 * Each frame, makes the attached button clickable only when pAds reports a rewarded video is
 * ready; without pAds, the button is left as it is.
 */
using UnityEngine;

using UnityEngine.UI;


/* pVideoAvailable.cs */
public class pVideoAvailable : MonoBehaviour {
    void Update() {
        if (pAds.ADS) {
            bool hasVideos = pAds.ADS.hasRewarded();

            Button button_go = GetComponent<Button>();
            if (button_go) {
                button_go.interactable = hasVideos;
            }
        }
    }
}
