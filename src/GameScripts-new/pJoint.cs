using UnityEngine;

/// <summary>
/// Shows the eighth sprite of the ssHero01 sheet, which needs at least eight sprites. Once its
/// viewport y drops below yStart, it turns on the HingeJoint2D motor, only once.
/// </summary>
public class pJoint : MonoBehaviour {
  public float yStart = 0.7f;
  private bool isStarted;
  //
  private void Start() {
    Sprite[] ss = Resources.LoadAll<Sprite>("ssHero01");
    GetComponent<SpriteRenderer>().sprite = ss[7];
  }
  //
  private void FixedUpdate() {
    //
    if(Camera.main.WorldToViewportPoint(transform.position).y < yStart) {
      useMotor();
    }
  }
  //
  private void useMotor() {
    if(isStarted) {
      return;
    }
    isStarted = true;
    //
    HingeJoint2D h = GetComponent<HingeJoint2D>();
    if(h) {
      h.useMotor = true;
    }
  }
}
