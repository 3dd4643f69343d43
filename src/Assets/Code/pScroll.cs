/*
 * Drags its children with the mouse or a touch and keeps the last drag step as momentum. While the
 * button is held the content follows the pointer. After release, the last step is reapplied each
 * frame and shrunk by 0.85 until it falls to 0.01. Horizontal scrolling is clamped between the
 * start position and the last child's position.
 */
using UnityEngine;

using UnityEngine.UI;


/* pScroll.cs */
public class pScroll : MonoBehaviour {
    public bool isVert = false;

    bool isTapDown = false;
    Vector3 lastPos;
    float dSlow = 0;


    // Use this for initialization
    void Start() {
        gameObject.SetActive(false);
    }

    public void show() {
        gameObject.SetActive(true);
    }
    public void hide() {
        dSlow = 0;
        gameObject.SetActive(false);
    }

    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            lastPos = Input.mousePosition;
            Vector3 tapPos = Camera.main.ScreenToWorldPoint(lastPos);
            // A horizontal scroller only reacts to presses inside a world-space band between y
            // -3.5 and y 3.3.
            if (isVert || (tapPos.y > -3.5f && tapPos.y < 3.3f)) {
                isTapDown = true;
            }
        }
        if (Input.GetMouseButtonUp(0)) {
            isTapDown = false;
        }


        Vector2 mouseDelta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        // Zero axis movement means the pointer did not move this frame, so the momentum branch
        // runs instead.
        if (isTapDown && mouseDelta.magnitude != 0) {
            Vector3 dMove = Input.mousePosition;
            dMove -= lastPos;
            lastPos = Input.mousePosition;

            if (isTapDown) {
                if (!isVert) {
                    dSlow = dMove.x;
                } else {
                    dSlow = dMove.y;
                }
                stepScroll(dSlow);
            }
        } else {
            if (Mathf.Abs(dSlow) > 0.01f) {
                stepScroll(dSlow);
                // Momentum decays geometrically; for example, a 20-pixel step becomes 17 and then
                // 14.45.
                dSlow *= 0.85f;
            }
        }
    }

    void stepScroll(float dMove) {
        Vector3 p30 = transform.localPosition;

        // Requires at least one child; the last child's x marks how far left the content may
        // scroll.
        GameObject lastChild = transform.GetChild(transform.childCount-1).gameObject;


        if (!isVert) {
            p30.x += dMove;
            if (p30.x > 0) {
                p30.x = 0;
            }

            float lastChildx = lastChild.transform.localPosition.x;
            // Limits the offset to the range -lastChildx to 0; for example, with the last child at
            // 3600, the offset stays between -3600 and 0.
            if (p30.x < -lastChildx) {
                p30.x = -lastChildx;
            }
        } else {
            p30.y += dMove;
        }

        transform.localPosition = p30;
    }
}
