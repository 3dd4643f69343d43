using UnityEngine;

/// <summary>
/// Runs a cactus that shoots thorns toward the screen centre, alternating between two hand
/// positions. Start picks the animation and the firing side from the name and screen half. Each
/// call to fire may spawn one thorn, parented beside the cactus and linked back to it so the thorn
/// ignores its shooter.
/// </summary>
public class pCactusA : pItem {
  public float yStart = 1.05f;
  public GameObject thorn0;
  public GameObject hand1;
  public GameObject hand2;
  public bool isPassive;
  //
  private int fireDir = 1;
  private int fireNum;

  //
  protected override void Start() {
    base.Start();
    //
    pGroup g = transform.GetComponentInParent<pGroup>();
    // A debug group skips all setup, including needDestroyParent and the animation.
    if(g && g.isDebugGroup()) {
      return;
    }
    //
    needDestroyParent = true;
    //
    if(!isPassive) {
      string k = "aCactus01";
      // Names starting with pCactusA02 or pCactusA03 use the second animation.
      if(name.IndexOf("pCactusA02") == 0 || name.IndexOf("pCactusA03") == 0) {
        k = "aCactus02";
      }
      playAnim(k, 1f);
      //
      if(Camera.main.WorldToViewportPoint(transform.position).x > 0.5f) {
        // A cactus on the right half of the screen fires left.
        fireDir = -1;
      }
    }
  }
  //
  public override void destroy() {
    base.destroy();
  }
  //
  public void fire() {
    fireNum++;
    //
    if(fireNum < 2) {
      return;
    }
    //
    Vector3 p = Camera.main.WorldToViewportPoint(transform.position);
    // Fires only while visible: viewport y between -0.1 and yStart, and x between -0.05 and 1.05.
    if(p.y > yStart || p.y < -0.1f) {
      return;
    }
    //
    if(p.x  < -0.05f || p.x > 1.05f) {
      return;
    }
    //
    pThorn t = Instantiate(thorn0).GetComponent<pThorn>();
    t.cactusA = this;
    //
    t.transform.SetParent(transform.parent);
    Rigidbody2D r = t.GetComponent<Rigidbody2D>();
    //
    Vector3 v;
    // Odd counts use hand1 and even counts use hand2.
    if(fireNum % 2 == 1) {
      v = hand1.transform.position;
    } else {
      v = hand2.transform.position;
    }
    t.transform.position = v;
    float td = GetComponent<Rigidbody2D>().rotation;
    //
    Vector2 f = Vector2.right;
    if(fireDir == -1) {
      // For left fire, the thorn is turned 180 degrees. Rotating left by that angle gives right,
      // and the negative fd flips it back, e.g. rotation 0 and fd -18 give an impulse of (-18, 0).
      td += 180f;
      f = Vector2.left;
    }
    r.rotation = td;
    // Impulse magnitude is thorn mass * 14 to 22.
    float fd = fireDir * r.mass * (14f + Random.value * 8f);
    //
    f = Quaternion.Euler(0, 0, r.rotation) * f;
    f.Scale(new Vector2(fd, fd));
    //
    r.AddForce(f, ForceMode2D.Impulse);
  }
}
