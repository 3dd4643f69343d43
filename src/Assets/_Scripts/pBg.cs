/*
 * Registers itself as the static BG instance and passes game start on to the clouds, if they
 * exist.
 */
using UnityEngine;

public class pBg : MonoBehaviour
{
    public static pBg BG;

    void Start()
    {
        BG = this;
    }

    public void startGame()
    {
        if (pClouds.CLOUDS)
        {
            pClouds.CLOUDS.startGame();
        }
    }
}
