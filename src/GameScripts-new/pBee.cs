/*
 * Moves a bee that chases the hero with random impulses, hitting harder and aiming more loosely as
 * pGroupBee's wave number grows. A self-rescheduling fly1 keeps the bee moving, while torque turns
 * its body toward its velocity. The bee is destroyed off screen, or burns and is destroyed 1.5 s
 * after touching a pCircle.
 */
using UnityEngine;

public class pBee : pItem {
  protected override void Start() {
    base.Start();
    //
    Vector3 p = transform.position;
    // Puts the bee at z = -6.
    p.z = -6;
    transform.position = p;
    //
    playAnim("aBeeFly", 1);
    //
    fly1();
    //
    setDir(true);
  }
  //
  protected override void FixedUpdate() {
    if(isDestroyed) {
      return;
    }
    //
    Vector3 p = transform.position;
    p = Camera.main.WorldToViewportPoint(p);
    // Removal zone: below -0.05 of the viewport, or in the lower half and outside x -0.25 to 1.25.
    if(p.y < -0.05f || (p.y < 0.5f && (p.x < -0.25f || p.x > 2f - 0.75f))) {
      destroy();
      return;
    }
    //
    setDir();
  }
  //
  private void fly1() {
    // With waveNum 4, sqrt is 2, so force = 0.8 and rTarget = 6; in fly2 this gives force 1.85 and
    // rTarget 3.
    int w = pGroupBee.GB.waveNum;
    float force = 0.5f + Mathf.Pow(w, 0.5f) * 0.15f;
    float rTarget = 2f + Mathf.Pow(w, 0.5f) * 2f;
    stepFly(force, 1f, rTarget);
    //
    Invoke("fly1", 0.25f + Random.value * 0.25f);
    Invoke("fly2", 1.25f + Random.value * 1.25f);
  }
  //
  private void fly2() {
    int w = pGroupBee.GB.waveNum;
    float force = 1.25f + Mathf.Pow(w, 0.5f) * 0.3f;
    float rTarget = 1f + Mathf.Pow(w, 0.5f) * 1f;
    stepFly(force, 0.5f, rTarget);
  }
  //
  private void setDir(bool isForce = false) {
    Rigidbody2D r = transform.GetComponent<Rigidbody2D>();
    Vector2 v = r.velocity;
    //
    float rd = 0;
    if(v.y > 0) {
      // Angle whose rotation 0 means moving straight up; downward motion subtracts PI to reach the
      // lower half-plane, and zero vertical speed leaves 0.
      rd = -Mathf.Atan(v.x / v.y);
    } else if(v.y < 0) {
      rd = -Mathf.Atan(v.x / v.y) - Mathf.PI;
    }
    //
    if(isForce) {
      r.rotation = rd * 180 / Mathf.PI;
      //
      return;
    }
    //
    float d = rd * 180 / Mathf.PI - r.rotation;
    // Torque grows with the angle gap in degrees, e.g. a 90 degree gap gives 0.036.
    d *= 0.0004f;
    r.AddTorque(d);
  }
  //
  private void stepFly(float force, float rForce, float rTarget = 5) {
    GameObject g = getTarget();
    if(!g) {
      return;
    }
    //
    Rigidbody2D r = transform.GetComponent<Rigidbody2D>();
    Vector3 v = g.transform.position;
    v -= transform.position;
    // Aims at the target plus a random offset up to ±rTarget on each axis, so larger rTarget means
    // looser aim.
    v += new Vector3(-rTarget + Random.value * rTarget * 2, -rTarget + Random.value * rTarget * 2, 0);
    v.Normalize();
    float m = r.mass;
    // Impulse size is mass * (force + rand * rForce * force); with mass 1, force 0.8 and rForce 1
    // that is 0.8 to 1.6.
    m *= force + Random.value * (rForce * force);
    v *= m;
    r.AddForce(v, ForceMode2D.Impulse);
  }
  //
  private GameObject getTarget() {
    // Targets the balloon on the bee's own screen half, falling back to the other balloon and then
    // to the head itself.
    GameObject gL = pHead.HEAD.balloonL;
    if(!gL) {
      gL = pHead.HEAD.balloonR;
    }
    if(!gL) {
      gL = pHead.HEAD.gameObject;
    }
    //
    GameObject gR = pHead.HEAD.balloonR;
    if(!gR) {
      gR = pHead.HEAD.balloonL;
    }
    if(!gR) {
      gR = pHead.HEAD.gameObject;
    }
    //
    if(Camera.main.WorldToViewportPoint(transform.position).x < 0.5f) {
      return gL;
    }
    return gR;
  }
  //
  protected override void OnCollisionEnter2D(Collision2D col) {
    GameObject g = col.gameObject;
    if(g.GetComponent<MonoBehaviour>() is pCircle) {
      die();
    }
  }
  //
  private void die() {
    playAnim("aBurn01", 1f);
    //
    Rigidbody2D r = transform.GetComponent<Rigidbody2D>();
    // Disabling the collider and raising drag to 5 lets the burning bee slow down without further
    // hits.
    r.GetComponent<CapsuleCollider2D>().enabled = false;
    r.drag = 5f;
    //
    pMedia.media().playSound(gameObject, "mFireDie");
    Invoke("destroy", 1.5f);
  }
  //
  private void burnEnd() {
    GetComponent<SpriteRenderer>().enabled = false;
  }
}
