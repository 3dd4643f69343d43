using UnityEngine;

/// <summary>
/// Swings an object back and forth horizontally around its starting local position. Speed is
/// highest near the centre and fades near the edge, and a new random speed is picked at each turn.
/// </summary>
public class pCactusM : MonoBehaviour {
  private Vector3 startPos;
  private float w;
  private float v0 = 0.0015f;
  private float velocityBase;
  private float dMax;

  //
  private void Start() {
    float mSpr = Screen.width * 0.1f;
    // Width is the sprite width scaled by a tenth of the screen width, so the swing and speed
    // scale with both.
    w = GetComponent<SpriteRenderer>().bounds.size.x * mSpr;
    //
    startPos = transform.localPosition;
    //
    setVelocityBase();
  }
  //
  private void setVelocityBase() {
    if(velocityBase == 0) {
      // The first speed is w * 0.0015 * 1 to 1.5 with a random sign; later calls keep the size
      // range but reverse the sign.
      velocityBase = w * v0 * (1 + Random.value * 0.5f);
      if(Random.value < 0.5f) {
        velocityBase *= -1;
      }
    } else {
      velocityBase = -velocityBase / Mathf.Abs(velocityBase)
        * w * v0 * (1 + Random.value * 0.5f);
    }
    //
    dMax = w * 0.05f;
  }
  //
  private void stepSwing() {
    float vx = velocityBase;
    //
    Vector3 p = transform.localPosition;
    float d = Mathf.Abs(p.x - startPos.x);
    // The cosine factor is 1.3 at the centre and drops to about 0.1 at roughly 96% of dMax, where
    // the turn check fires; past dMax it turns negative and pulls the object back.
    vx *= Mathf.Cos(Mathf.PI / 2 * (d / dMax)) * 1.3f;
    p.x += vx;
    //
    transform.localPosition = p;
    //
    if(Mathf.Abs(vx) < Mathf.Abs(velocityBase) * 0.1f
      && velocityBase * (p.x - startPos.x) > 0) {
      setVelocityBase();
    }
  }
  //
  private void FixedUpdate() {
    stepSwing();
  }
}
