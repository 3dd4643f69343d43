/*
 * Holds one spawned obstacle group and manages its lifetime. A group with no parent is a debug
 * group: once pGen exists, it registers with pGen and deactivates, serving as a template.
 * Otherwise it destroys itself when it is empty, and it wakes its pItem children once the head is
 * within awakeGroupLen below it.
 */
using UnityEngine;

public class pGroup : MonoBehaviour {

    public int difficulty = 1;

    public int place = 3;

    /// <summary>
    /// Seconds pGen waits after spawning this group before the next one, plus the next group's
    /// prePeriod and one second.
    /// </summary>
    public float period = 8.5f;

    public float prePeriod = 0;

    public bool isDebug = false;

    public float awakeGroupLen = 0;

    public bool isTutorial = false;

    protected virtual void Start() {
        if (!transform.parent)
            isDebug = true;
    }


    public bool isDebugGroup() {

        if (!transform.parent)
            isDebug = true;

        return isDebug;
    }


    public void destroy() {

        // Destroy is deferred to the end of the frame, so childCount stays stable during this
        // loop.
        for (int i = 0; i < transform.childCount; i++) {

            GameObject go = transform.GetChild(i).gameObject;

            if (go.GetComponent<pGroup>()) {
                go.GetComponent<pGroup>().destroy();
            } else if (go.GetComponent<pObj>()) {
                go.GetComponent<pObj>().destroy();
            } else {
                Destroy(go.gameObject);
            }
        }

        Destroy(gameObject);
    }

    void FixedUpdate() {

        if (isDebug) {

            if (pGen.GEN) {
                isDebug = false;
                pGen.GEN.setDebugGroup(this);
                gameObject.SetActive(false);
            }
            return;
        }

        if (transform.childCount == 0) {
            destroy();
            return;
        }

        //has awake
        if (awakeGroupLen != 0 && pHead.HEAD && transform.position.y - pHead.HEAD.transform.position.y <= awakeGroupLen) {
            awakeGroup();
        }
    }

    void awakeGroup() {

        awakeGroupLen = 0;
        for (int i = 0; i < transform.childCount; i++) {
            GameObject go = transform.GetChild(i).gameObject;
            if (go.GetComponent<pItem>()) {
                go.GetComponent<pItem>().awake(null);
            }
        }
    }
}
