using UnityEngine;

/// <summary>
/// Spawns bees at a fixed screen position. Start records the viewport point, and FixedUpdate
/// re-places the spawner there every step. genSeries, called by pGroupBee after Start, spawns
/// beeCount pBee01 instances at randomized intervals, then reports back through seriesEnded.
/// </summary>
public class pGenBee : pObj {
  private pGroupBee groupBee;
  private GameObject bee0;
  //
  private Vector3 pos0;
  private int beeNum;
  private int beeCount;
  private float beePeriod0;
  private float beePeriod;

  //
  protected override void Start() {
    base.Start();
    //
    groupBee = GetComponentInParent<pGroupBee>();
    // Loaded once and reused for every bee spawned.
    bee0 = Resources.Load<GameObject>("Items/pBee01");
    pos0 = Camera.main.WorldToViewportPoint(transform.position);
    //
    transform.localScale = Vector3.one * 0.1f;
  }
  //
  private void FixedUpdate() {
    follow();
  }
  //
  private void follow() {
    Vector3 p = Camera.main.ViewportToWorldPoint(pos0);
    transform.position = p;
  }
  //
  public void genSeries(int beeCount_, float beePeriod0_) {
    beeNum = 0;
    beeCount = beeCount_;
    beePeriod0 = beePeriod0_;
    //
    rand();
    //
    Invoke("genBee", beePeriod);
  }
  //
  private void rand() {
    // Interval between bees is the base period times 0.75 to 1.25.
    beePeriod = beePeriod0 * (0.75f + Random.value * 0.5f);
  }
  //
  private void genBee() {
    beeNum++;
    //
    Vector3 p = Vector3.zero;
    //
    GameObject t = Instantiate(bee0);
    // Bees are parented to the spawner and appear at its origin.
    t.GetComponent<pBee>().transform.SetParent(transform);
    t.transform.localPosition = p;
    //
    if(beeNum >= beeCount) {
      groupBee.seriesEnded(this);
      return;
    }
    //
    rand();
    //
    Invoke("genBee", beePeriod);
  }
}
