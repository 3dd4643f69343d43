/*
 * Registers itself as the static CLOUDS instance and passes game start to every child pCloud.
 */
using UnityEngine;

public class pClouds : MonoBehaviour
{
    public static pClouds CLOUDS;

    void Start()
    {
        CLOUDS = this;
    }

    public void startGame()
    {
        foreach (pCloud cloud in GetComponentsInChildren<pCloud>())
        {
            cloud.startGame();
        }
    }
}
