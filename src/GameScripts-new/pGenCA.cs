using UnityEngine;

/// <summary>
/// Carries a spawner along with the camera. After dropDelay it creates one gCA0 copy at its own
/// position with z 0 and destroys itself. The first child of the copy gets the given gravity scale,
/// which is negative by default and so makes it rise. Debug groups suppress both the drop and the
/// following.
/// </summary>
public class pGenCA : pObj {
  public GameObject gCA0;
  public float dropDelay;
  public float gravity = -2.5f;

  //
  protected override void Start() {
    base.Start();
    //
    pGroup g = transform.GetComponentInParent<pGroup>();
    if(g && g.isDebugGroup()) {
      return;
    }
    //
    Invoke("drop", dropDelay);
  }
  //
  private void FixedUpdate() {
    pGroup g = transform.GetComponentInParent<pGroup>();
    if(g && g.isDebug) {
      return;
    }
    //
    stepFollow();
  }
  //
  private void stepFollow() {
    Vector3 p = transform.position;
    p += pCamera.CAMERA.vLastMove;
    transform.position = p;
  }
  //
  private void drop() {
    GameObject g = Instantiate(gCA0).gameObject;
    g.transform.SetParent(transform.parent);
    //
    Vector3 p = transform.position;
    p.z = 0;
    g.transform.position = p;
    //
    g.transform.GetChild(0).gameObject.GetComponent<Rigidbody2D>().gravityScale = gravity;
    //
    destroy();
  }
}
