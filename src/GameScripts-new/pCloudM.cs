using UnityEngine;

/// <summary>
/// Drifts a cloud left by 0.0015 viewport widths per physics step, wrapping from x -0.5 back to
/// 1.5, so it stays in screen terms as the camera moves.
/// </summary>
public class pCloudM : MonoBehaviour {
  private void FixedUpdate() {
    Vector3 p = transform.position;
    Vector3 v = Camera.main.WorldToViewportPoint(p);
    //
    v.x -= 0.0015f;
    if(v.x < -0.5f) {
      v.x = 1.5f;
    }
    //
    p = Camera.main.ViewportToWorldPoint(v);
    transform.position = p;
  }
}
