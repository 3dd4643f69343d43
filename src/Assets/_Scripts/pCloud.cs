/*
 * Recycles a background cloud. When the camera leaves it more than 15% below the viewport, it is
 * moved to 15% above the top, offset horizontally by its starting x. setSpeed makes the speed
 * inversely proportional to the cloud's width and adds up to 20% at random. startGame puts the
 * cloud back at the viewport position recorded in the last step.
 */
using UnityEngine;

public class pCloud : MonoBehaviour
{
    float speed = 0.01f;
    float startX;

    void Start()
    {
        startX = transform.localPosition.x;

        lastPosScreen = Camera.main.WorldToViewportPoint(transform.localPosition);

        setSpeed();
    }

    Vector3 lastPosScreen;
    void FixedUpdate()
    {
        Vector3 pos = transform.localPosition;
        Vector3 v = Camera.main.WorldToViewportPoint(pos);
        if (v.y < -0.15f)
        {
            pos.Set(0.5f, 1.15f, 0);
            pos = Camera.main.ViewportToWorldPoint(pos);
            pos.x += startX;
            pos.z = 0;
            setSpeed();
        }

        transform.localPosition = pos;

        lastPosScreen = v;
    }

    void setSpeed()
    {
        speed = 0.008f;
        // A cloud 7 units wide gets 0.008 / 2 = 0.004 before the random factor.
        speed /= GetComponent<Renderer>().bounds.size.x / 3.5f;

        speed *= 1f + Random.value * 0.2f;
    }

    public void startGame()
    {
        Vector3 pos = Camera.main.ViewportToWorldPoint(lastPosScreen);
        pos.z = 0;
        transform.localPosition = pos;
    }
}
