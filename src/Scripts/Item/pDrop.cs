/*
 * Invisible spawner item that drops cactus or boulder prefabs once it scrolls into view. On each
 * fixed step it converts its position to viewport space: below yStart it schedules the first drop
 * after deltaStart seconds, and below yStop it destroys itself. Each drop spawns one prefab under
 * the spawner's parent with a randomised scale and angle. It then reschedules itself every period
 * seconds with small jitter, or ends the spawner when period is zero.
 */
using System.Collections.Generic;
using UnityEngine;



public class pDrop : pItem {

    public float period;

    public float yStart = 1.1f;
    public float yStop = -0.1f;

    public float gravity = 0.5f;

    public float xRandScale = 1;

    public float xMass = 1f;

    public float deltaStart;

    public float followTime = 0f;

    public bool isRandStart = false;

    protected List<GameObject> lItems = new List<GameObject>();
    private bool isBoulder = false;


    private bool isStart = false;


    // Use this for initialization
    protected override void Start() {
        base.Start();

        Vector3 vs = transform.position;
        vs.z = 5f;
        transform.position = vs;

        init();

        GetComponent<SpriteRenderer>().color = Color.clear;
    }

    protected virtual void init() {

        // The sprite name chooses the prefab set: the cactus sprite gives cactus prefabs, and any
        // other sprite gives boulders.
        if (GetComponent<SpriteRenderer>().sprite.name == "sCircleCactus") {
            lItems.Add(Resources.Load("Items/pCactus03") as GameObject);
            lItems.Add(Resources.Load("Items/pCactus04") as GameObject);
            lItems.Add(Resources.Load("Items/pCactus05") as GameObject);
        } else {
            isBoulder = true;
            lItems.Add(Resources.Load("Items/pStone01_1") as GameObject);
            lItems.Add(Resources.Load("Items/pStone01_2") as GameObject);
            lItems.Add(Resources.Load("Items/pStone01_3") as GameObject);
        }



    }

    // Update is called once per frame
    protected override void FixedUpdate() {



        pGroup g = GetComponentInParent<pGroup>();
        // Skips everything, including the base update, while the parent group is a debug template.
        if (g && g.isDebug)
            return;

        // A started spawner with followTime rides along with the camera instead of testing the
        // viewport; each such step schedules another destroy, and the earliest fires followTime
        // seconds after following began.
        if (followTime != 0 && isStart) {
            stepFollow();
            Invoke("destroy", followTime);
        } else {
            Vector3 vs = Camera.main.WorldToViewportPoint(transform.position);

            if (vs.y < yStart)
                startDrop();

            if (vs.y < yStop)
                stopDrop();
        }



        base.FixedUpdate();
    }

    protected override bool checkDestroy() {
        return false;
    }

    private void stepFollow() {
        Vector3 v = transform.position;

        v += pCamera.CAMERA.vLastMove;

        transform.position = v;
    }

    private void startDrop() {

        // isStart makes the first crossing of yStart start the drop chain only once.
        if (isStart)
            return;

        isStart = true;

        float delta = deltaStart;
        if (isRandStart)
            delta *= Random.value;

        Invoke("drop", delta);
    }

    private void stopDrop() {
        destroy();
    }

    private void drop() {



        // Without a head, no item spawns and no next drop is scheduled, so the chain stops here.
        if (!pHead.HEAD)
            return;

        int r = Random.Range(0, lItems.Count);

        // Boulders choose by spawner scale: scale 1.2 gives index (int)(Random.value*2), 0.9 gives
        // 1, 0.5 gives 2, and anything above 1.35 gives 0.
        if (isBoulder) {


            float s = transform.localScale.x;

            if (s > 1.35) {
                r = 0;
            } else if (s >= 1) {
                r = (int) (Random.value * 2);
            } else if (s >= 0.8) {
                r = 1 + (int) (Random.value * 1);
            } else {
                r = 2;
            }
        }


        pItem item = Instantiate(lItems[r]).GetComponent<pItem>();

        item.aVelocity = aVelocity;
        item.deltaAV = deltaAV;

        item.transform.SetParent(transform.parent);


        Vector3 vp = transform.position;
        vp.z = 0;
        item.transform.position = vp;

        randItem(item);

        Rigidbody2D ritem = item.GetComponent<Rigidbody2D>();
        ritem.mass *= xMass;

        if (isSleep) {
            item.isSleep = isSleep;
            item.awakeGravity = awakeGravity;

            ritem.gravityScale = 0;
        } else {
            ritem.gravityScale = gravity;
        }

        if (period != 0) {

            // Jitters the interval by ±5%: period 2 gives a delay between 1.9 and 2.1 seconds.
            float delay = period * (0.95f + Random.value * 0.1f);

            Invoke("drop", delay);
        } else {
            destroy();
        }
    }



    private void randItem(pItem item) {
        randScale(item);
        randAngle(item);
    }

    private void randScale(pItem item) {
        float rs = 0.05f;
        // The factor lies in [1-0.05x, 1]; with xRandScale 1 and Random.value 0.4 it is 0.97,
        // which is then multiplied by the spawner's own scale.
        float s = 1 - rs*xRandScale + Random.value * rs*xRandScale;
        Vector3 vs = transform.localScale;
        item.transform.localScale = new Vector3(s*vs.x, s*vs.y, 1);
    }

    protected virtual void randAngle(pItem item) {
        float r = Random.value * 360;
        item.transform.Rotate(0, 0, r);
    }
}
