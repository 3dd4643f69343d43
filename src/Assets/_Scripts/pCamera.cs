/*
 * Eases the camera toward a point above the hero's current target each physics step. It uses
 * separate fractions for x and y and stores the step's movement in vLastMove. Start scales the
 * orthographic size and the follow offsets to the screen's aspect ratio. startGame recentres the
 * camera and holds vertical easing at zero for four seconds. It also checks soon after whether the
 * current generated group is a tutorial. If it is, following stops and the hero's balloons are
 * frozen until closeTutorial releases them and resumes generation.
 */
using UnityEngine;

public class pCamera : MonoBehaviour
{
    public static pCamera CAMERA;

    float lenToHero = 5;
    float lenToBalloon = 3.75f;

    public float xAcceleration = 0.01f;
    public float yAcceleration = 0.001f;
    float yAcceleration0 = 0.1f;

    public float xScreen;
    public float xCam;
    Vector3 lastPos;
    public Vector3 vLastMove;

    public bool isTutorial;

    void Start()
    {
        CAMERA = this;

        //screen size settings
        float zoom0 = 7.25f;
        // xScreen is height over width, relative to a 1.775 ratio. A 1080x2340 screen gives
        // 2.1667/1.775 ≈ 1.221, so xCam ≈ 1.110 and the size ≈ 8.05; a 1080x1920 screen stays near
        // 7.25.
        xScreen = (float)Screen.height / (float)Screen.width;
        xScreen /= 1.775f;

        xCam = 1f + (xScreen - 1f) * 0.5f;
        float newZoom = zoom0 * xCam;

        Camera.main.orthographicSize = newZoom;

        // The follow offsets grow with the same factor as the zoom. The hero offset is reduced by
        // a further 5%.
        lenToHero *= xCam * 0.95f;
        lenToBalloon *= xCam;

        lastPos = transform.position;
    }

    public void startGame()
    {
        CancelInvoke();
        Vector3 pos = transform.position;
        pos.x = 0;
        pos.y = 0;
        transform.position = pos;

        lastPos = transform.position;

        // Vertical easing stays at zero until startAcceleration runs four seconds later.
        yAcceleration = 0.005f;
        yAcceleration = 0;
        Invoke("startAcceleration", 4f);

        isTutorial = false;
        Invoke("checkReadyForTutorial", 0.1f);
    }

    void FixedUpdate()
    {
        if (!pGame.GAME || !pGame.GAME.gameObject.activeSelf)
        {
            return;
        }

        if (pHead.HEAD)
        {
            followHero();
        }

        // Holds the movement made in this step, which pCircle copies so the circle moves with the
        // camera.
        vLastMove = transform.position - lastPos;
        lastPos = transform.position;
    }

    void followHero()
    {
        stepZoom();
        if (pHead.HEAD.state == "normal")
        {
            stepFollow();
        }
    }

    void stepZoom()
    {
    }

    void startAcceleration()
    {
        yAcceleration = 0.01f;
    }

    void stepFollow()
    {
        if (isTutorial)
        {
            return;
        }

        Vector3 targetPos = transform.position;
        Vector3 heroPos = pHead.HEAD.getTarget().transform.position;
        if (pHead.HEAD.getTarget() is pBalloon)
        {
            heroPos.y += lenToBalloon;
        }
        else
        {
            heroPos.y += lenToHero;
        }
        // Each step closes a fixed fraction of the gap. With xAcceleration 0.01 and a 2-unit
        // horizontal gap, the camera moves 0.02 units.
        targetPos.x += (heroPos.x - targetPos.x) * xAcceleration;
        targetPos.y += (heroPos.y - targetPos.y) * yAcceleration;
        transform.position = targetPos;

        // With no balloons left, vertical easing decays 3% per step. Otherwise it grows 3% per
        // step, capped at yAcceleration0 (0.1). Growth is multiplicative, so it only rises once
        // startAcceleration sets 0.01, and from there it takes about 78 steps to reach 0.1.
        if (pHead.HEAD.balloonsCount == 0)
        {
            yAcceleration *= 0.97f;
        }
        else
        {
            if (yAcceleration < yAcceleration0)
            {
                yAcceleration *= 1.03f;

                if (yAcceleration > yAcceleration0)
                {
                    yAcceleration = yAcceleration0;
                }
            }
        }
    }

    void checkReadyForTutorial()
    {
        if (pGen.GEN.currentGroup && pGen.GEN.currentGroup.isTutorial && !isTutorial)
        {
            isTutorial = true;
            Invoke("stopHeroForTutorial", 4.25f);
        }
    }

    /// <summary>
    /// If the tutorial is still open after 4.25 s, both balloons are made static so the hero stops.
    /// If it was already closed, generation simply continues.
    /// </summary>
    void stopHeroForTutorial()
    {
        if (isTutorial)
        {
            pHead.HEAD.balloonL.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            pHead.HEAD.balloonR.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
        else
        {
            pGen.GEN.continueGen();
        }
    }

    public void closeTutorial()
    {
        if (pGen.GEN.currentGroup && pGen.GEN.currentGroup.isTutorial && isTutorial)
        {
            isTutorial = false;

            // A static left balloon means stopHeroForTutorial already froze the hero and skipped
            // continueGen, so generation resumes here. A tutorial closed earlier leaves resuming
            // to stopHeroForTutorial.
            if (pHead.HEAD.balloonL.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Static)
            {
                pGen.GEN.continueGen();
            }

            pHead.HEAD.balloonL.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            pHead.HEAD.balloonR.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
    }
}
