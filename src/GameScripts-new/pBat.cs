/*
 * Drives a bat enemy as a string-keyed state machine stepped from FixedUpdate. It starts in "fly",
 * where it hovers around its spawn height and can patrol sideways. From there it switches to
 * "flyToHero", "flyVert" or "flySide", either after a timer set in Start or once the bat sinks
 * below a viewport height. Any collision moves it to "flyAway", which is final because every start
 * method returns early in that state. Each state then applies a constant or steered force to the
 * Rigidbody2D every physics step.
 */
using UnityEngine;

public class pBat : pItem {
  /// <summary>
  /// Only read together with isFlyToHero: while both are set and the state is "fly", the bat is
  /// carried along by the camera's last move instead of hovering.
  /// </summary>
  public bool needFollow = true;
  public int dirHoriz;
  public float dyToHero = 2f;
  public bool isFlyToHero;
  /// <summary>
  /// When set, the collider stays a trigger until startFlyToHero turns collisions back on.
  /// </summary>
  public bool isTriggerBeforFTH;
  public float delayToHero;
  /// <summary>
  /// Viewport y below which the fly-to-hero state starts; 0 means it starts by timer after
  /// delayToHero instead. yStartVert works the same way for the vertical state.
  /// </summary>
  public float yStartToHero;
  public int dirVert;
  public float delayVert;
  public float yStartVert;
  public float yStartFlySide;
  //
  private float dFlutter = 0.1f;
  /// <summary>
  /// One of "fly", "flyToHero", "flyVert", "flyAway" or "flySide"; FixedUpdate dispatches on it.
  /// </summary>
  private string state = "fly";
  public bool isFlyAvayVert;
  //
  private Vector2 posStart;
  //
  private Vector2 vForceAway;
  private Vector2 vForceSide;
  private float forceToHero;

  //
  protected override void Start() {
    base.Start();
    //
    playAnim("aBatFly", 5f);
    //
    posStart = GetComponent<Rigidbody2D>().position;
    // 
    randFlutter();
    //
    if(isFlyToHero) {
      GetComponent<Rigidbody2D>().gravityScale = 0f;
      if(isTriggerBeforFTH) {
        GetComponent<PolygonCollider2D>().isTrigger = true;
      }
      // With no viewport threshold, the timer is the only start; with one, stepFly starts the
      // state instead.
      if(yStartToHero == 0) {
        Invoke("startFlyToHero", delayToHero);
      }
    } else if(dirVert != 0) {
      GetComponent<Rigidbody2D>().gravityScale = 0f;
      if(yStartVert == 0) {
        Invoke("startFlyVert", delayVert);
      }
    }
    //
    if(Camera.main.WorldToViewportPoint(transform.position).y < 0) {
      // A bat spawned below the screen starts with a trigger collider so it does not collide while
      // off view.
      GetComponent<PolygonCollider2D>().isTrigger = true;
    }
  }
  //
  private void startFlyVert() {
    // flyAway must stay final, so a pending timer cannot pull the bat out of it.
    if(state == "flyAway") {
      return;
    }
    state = "flyVert";
    GetComponent<PolygonCollider2D>().isTrigger = false;
  }
  //
  private void startFlyToHero() {
    if(state == "flyAway") {
      return;
    }
    state = "flyToHero";
    // The pull strength is drawn once per start, between 400 and 600.
    GetComponent<PolygonCollider2D>().isTrigger = false;
    //
    forceToHero = 400 + Random.value * 200;
    //
    setAnimSpeed(7.5f);
  }
  //
  protected override void FixedUpdate() {
    base.FixedUpdate();
    //
    if(isDestroyed) {
      return;
    }
    //
    if(state == "fly") {
      stepFly();
      return;
    }
    //
    if(state == "flyToHero") {
      stepFlyToHero();
      return;
    }
    //
    if(state == "flyVert") {
      stepFlyVert();
      return;
    }
    //
    if(state == "flyAway") {
      stepFlyAway();
      return;
    }
    //
    if(state == "flySide") {
      stepFlySide();
    }
  }
  //
  private void stepFlyVert() {
    // Upward or downward force of mass * drag * dirVert * 4.5, e.g. mass 1, drag 2, dirVert -1
    // gives (0, -9).
    Rigidbody2D r = GetComponent<Rigidbody2D>();
    //
    Vector2 v = new Vector2(0, r.mass * r.drag * dirVert * 4.5f);
    r.AddForce(v);
  }
  //
  private void stepFlyToHero() {
    Rigidbody2D r = GetComponent<Rigidbody2D>();
    //
    if(pHead.HEAD) {
      Vector2 v = pHead.HEAD.GetComponent<Rigidbody2D>().position;
      v.y += dyToHero;
      //
      if(transform.position.y < pHead.HEAD.transform.position.y + 1.25f) {
        v.y += 4;
      }
      //
      v -= r.position;
      // Normalizing makes the force size depend only on forceToHero, not on distance.
      v.Normalize();
      v *= forceToHero;
      r.AddForce(v);
    }
  }
  //
  private void stepFly() {
    // Riding with the camera returns before the flutter, patrol and threshold checks.
    if(isFlyToHero && needFollow || Camera.main.WorldToScreenPoint(transform.position).y < -0.1f) {
      Vector3 p = transform.position;
      p += pCamera.CAMERA.vLastMove;
      //
      transform.position = p;
      return;
    }
    //
    Rigidbody2D r = GetComponent<Rigidbody2D>();
    // Flutter band: below start minus dFlutter, gravity turns negative and lifts the bat; above
    // start plus dFlutter, it turns positive and pulls it down, so the height oscillates.
    if(r.position.y < posStart.y - dFlutter) {
      flutterUp();
    } else if(r.position.y > posStart.y + dFlutter) {
      flutterDown();
    }
    //
    if(dirHoriz != 0) {
      stepFlyHoriz();
    }
    //
    if(yStartToHero != 0 && Camera.main.WorldToViewportPoint(transform.position).y < yStartToHero) {
      // These checks run every step while in "fly"; each start method switches the state, so later
      // steps stop reaching them.
      startFlyToHero();
    }
    //
    if(yStartVert != 0 && Camera.main.WorldToViewportPoint(transform.position).y < yStartVert) {
      startFlyVert();
    }
    //
    if(yStartFlySide != 0 && Camera.main.WorldToViewportPoint(transform.position).y < yStartFlySide) {
      flySide();
    }
  }
  //
  private void stepFlyHoriz() {
    // Patrols between x = -2.75 and 2.75, clamping the position and reversing dirHoriz at each
    // edge; the force is mass * drag * dirHoriz * 2.5.
    Rigidbody2D r = GetComponent<Rigidbody2D>();
    //
    if(r.position.x > 2.75f) {
      r.position = new Vector2(2.75f, r.position.y);
      dirHoriz *= -1;
    } else if(r.position.x < -2.75f) {
      r.position = new Vector2(-2.75f, r.position.y);
      dirHoriz *= -1;
    }
    //
    Vector2 v = new Vector2(r.mass * r.drag * dirHoriz * 2.5f, 0);
    r.AddForce(v);
  }
  //
  private void flutterUp() {
    Rigidbody2D r = GetComponent<Rigidbody2D>();
    //
    if(r) {
      // Negative gravity between -0.5 and -1.5 pushes the bat up; flutterDown uses 0.25 to 0.75 to
      // pull it down.
      r.gravityScale = -(0.5f + Random.value * 1f);
    }
    //
    randFlutter();
  }
  //
  private void flutterDown() {
    Rigidbody2D r = GetComponent<Rigidbody2D>();
    //
    if(r) {
      r.gravityScale = +(0.25f + Random.value * 0.5f);
    }
    //
    randFlutter();
  }
  //
  private void randFlutter() {
    // Rerolls the band half-width to between 0.075 and 0.125 after each turn, so the swing is
    // uneven.
    dFlutter = 0.1f * (0.75f + Random.value * 0.5f);
  }
  //
  protected override void OnCollisionEnter2D(Collision2D col) {
    flyAway(col);
  }
  //
  private void flyAway(Collision2D col) {
    // Only the first contact picks the escape force; later contacts keep it.
    if(state == "flyAway") {
      return;
    }
    //
    state = "flyAway";
    //
    if(GetComponent<PolygonCollider2D>()) {
      if(isFlyAvayVert) {
        // A flatter (1.25, 0.35) or steeper (0.75, 1.15) escape direction.
        vForceAway = new Vector2(0.75f, 1.15f);
      } else {
        vForceAway = new Vector2(1.25f, 0.35f);
      }
      //
      if(col.contacts[0].point.x > transform.position.x) {
        vForceAway.x *= -1;
      }
      //
      Rigidbody2D r = GetComponent<Rigidbody2D>();
      if(r) {
        // Scaled by mass * drag * 5, and with gravity off the force alone moves the bat.
        vForceAway *= r.mass * r.drag * 5f;
        //
        r.gravityScale = 0;
      }
    }
    //
    setAnimSpeed(10f);
    //
    pMedia.media().playSound(gameObject, "mBatPrickle");
  }
  //
  private void stepFlyAway() {
    Rigidbody2D r = GetComponent<Rigidbody2D>();
    //
    if(r) {
      r.AddForce(vForceAway);
    }
  }
  //
  private void flySide() {
    // Side flight is entered once and never overrides flyAway.
    if(state == "flySide" || state == "flyAway") {
      return;
    }
    //
    state = "flySide";
    //
    vForceSide = new Vector2(-1, 0);
    // The bat flees toward the nearer side edge: right half goes right, left half goes left, with
    // force mass * drag * 5.
    if(Camera.main.WorldToViewportPoint(transform.position).x > 0.5f) {
      vForceSide.x *= -1;
    }
    //
    Rigidbody2D r = GetComponent<Rigidbody2D>();
    if(r) {
      vForceSide *= r.mass * r.drag * 5f;
      //
      r.gravityScale = 0;
    }
    //
    setAnimSpeed(10f);
  }
  //
  private void stepFlySide() {
    Rigidbody2D r = GetComponent<Rigidbody2D>();
    //
    if(r) {
      r.AddForce(vForceSide);
    }
  }
}
