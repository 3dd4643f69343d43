using UnityEngine;

/// <summary>
/// Runs a thorn projectile that lives one second and is destroyed by any collision or trigger
/// contact. Contacts with its own cactus, or with the body that cactus's hinge is connected to, are
/// ignored. cactusA must be set right after spawning, as pCactusA does.
/// </summary>
public class pThorn : pItem {
  public pCactusA cactusA;
    
  //
  protected override void Start() {
    base.Start();
    //
    needDestroyParent = false;
    //
    Invoke("destroy", 1);
  }
  //
  protected override void OnCollisionEnter2D(Collision2D col) {
    MonoBehaviour mb = col.gameObject.GetComponent<MonoBehaviour>();
    if(mb == cactusA) {
      col.ToString();
      return;
    }
    //
    HingeJoint2D h = cactusA.GetComponent<HingeJoint2D>();
    // The body held by the cactus's hinge counts as part of the shooter.
    if(h && h.connectedBody && h.connectedBody.gameObject == col.gameObject) {
      col.ToString();
      return;
    }
    //
    destroy();
  }
  //
  private void OnTriggerEnter2D(Collider2D col) {
    MonoBehaviour mb = col.gameObject.GetComponent<MonoBehaviour>();
    if(mb == cactusA) {
      col.ToString();
      return;
    }
    //
    HingeJoint2D h = cactusA.GetComponent<HingeJoint2D>();
    if(h && h.connectedBody && h.connectedBody.gameObject == col.gameObject) {
      col.ToString();
      return;
    }
    //
    destroy();
  }
}
