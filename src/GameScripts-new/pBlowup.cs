/*
 * Marks an invisible blast point. Once its viewport y drops below yBlowup, it wakes each direct
 * child pItem and pushes it straight away from the blast point. This happens only once, and not
 * inside a debug group.
 */
using UnityEngine;

public class pBlowup : pItem {
  public float yBlowup = 0.85f;
  public float xPower = 1f;
  public float randPower = 1f;
  //
  private bool isBlowup;

  //
  protected override void Start() {
    base.Start();
    GetComponent<SpriteRenderer>().enabled = false;
  }
  //
  public override void destroy() {
    base.destroy();
  }
  //
  protected override void FixedUpdate() {
    pGroup g = transform.GetComponentInParent<pGroup>();
    if(g && g.isDebug) {
      return;
    }
    //
    if(Camera.main.WorldToViewportPoint(transform.position).y < yBlowup) {
      blowup();
    }
    base.FixedUpdate();
  }
  //
  private void blowup() {
    if(isBlowup) {
      return;
    }
    isBlowup = true;
    //
    float p = 120 + Random.value * 100 * randPower;
    for(int i = 0; i < transform.childCount; i++) {
      GameObject t = transform.GetChild(i).gameObject;
      if(t.GetComponent<pItem>()) {
        blowupItem(t.GetComponent<pItem>(), p);
      }
    }
  }
  //
  private void blowupItem(pItem item, float power) {
    // Awaken the child before pushing it.
    item.awake(null);
    //
    Vector3 v = item.transform.position - transform.position;
    Vector2 f = new Vector2(v.x, v.y);
    //
    f.Normalize();
    f *= item.GetComponent<Rigidbody2D>().mass * xPower * power;
    item.GetComponent<Rigidbody2D>().AddForce(f);
  }
}
