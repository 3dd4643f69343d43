using UnityEngine;

/// <summary>
/// Gives a mill a one-time sideways push toward screen centre when the head comes within
/// lenToHeadTrigger vertically. A value of 0 disables the trigger.
/// </summary>
public class pMill : pItem {
  public float lenToHeadTrigger;

  //
  protected override void FixedUpdate() {
    pGroup g = transform.GetComponentInParent<pGroup>();
    if(g && g.isDebug) {
      return;
    }
    //
    if(lenToHeadTrigger != 0 && pHead.HEAD && Mathf.Abs(pHead.HEAD.GetComponent<Rigidbody2D>().position.y - GetComponent<Rigidbody2D>().position.y) <= lenToHeadTrigger) {
      // fallDown zeroes the distance, so the push is applied only once.
      fallDown();
    }
    base.FixedUpdate();
  }
  //
  private void fallDown() {
    lenToHeadTrigger = 0;
    //
    Vector3 v = Camera.main.WorldToViewportPoint(transform.position);
    //
    Vector2 f = new Vector2(GetComponent<Rigidbody2D>().mass * 50f, 0f);
    if(v.x > 0.5f) {
      f.x *= -1;
    }
    GetComponent<Rigidbody2D>().AddForce(f);
  }
  //
  protected override void OnCollisionEnter2D(Collision2D col) {
    // Any collision first also disarms the trigger.
    if(lenToHeadTrigger != 0) {
      lenToHeadTrigger = 0;
    }
    base.OnCollisionEnter2D(col);
  }
}
