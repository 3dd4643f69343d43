// The game's scene and prefabs, built in code as Unity's editor would hold them: the scene objects
// wired as the scripts read them, the prefabs registered under the paths the scripts load, and
// blank placeholder sprites, animation clips and sounds.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Program calls Build once before reading commands; after that, click and show look only through
/// roots for buttons and texts, and through screens for the screen list, so an object built without
/// Root can't be clicked or listed.
/// </summary>
public static class Scene
{
	// The scene's root objects (searched by the commands) and the screens `show` names.
	public static List<GameObject> roots = new List<GameObject>();
	/// <summary>
	/// The keys are the names show prints; a value need not be a root: Selector maps to its
	/// background, and Options, Info and GDPR map to panels nested in other screens, registered at
	/// the end of Objects.
	/// </summary>
	public static Dictionary<string, GameObject> screens = new Dictionary<string, GameObject>();

	/// <summary>
	/// Short aliases so Body, Thing and the group builders can pass a body type as a default or an
	/// argument.
	/// </summary>
	const RigidbodyType2D Dyn = RigidbodyType2D.Dynamic, Stat = RigidbodyType2D.Static, Kin = RigidbodyType2D.Kinematic;

	/// <summary>
	/// The hero must be built before Objects, which hands it to the game and clones it for
	/// previews; the two Clear calls drop the roots and screens of an earlier Build.
	/// </summary>
	public static void Build()
	{
		Engine.Reset();
		roots.Clear();
		screens.Clear();
		// Portrait 1080 by 1920: Program's touch scales viewport fractions by these sizes, so
		// touch 0.5 0.25 lands at pixel (540, 480).
		UnityEngine.Screen.SetResolution(1080, 1920, true);

		// The Sounds/ and Music/ prefixes match what pMedia.playSound and playMusic put in front
		// of the name before Resources.Load.
		foreach (string s in new[] { "mClick01", "mClick02", "mAchieve01", "mBurst", "mBatPrickle", "mFireDie", "mHeroFall", "mHeroGloomy", "mHeroGlad" })
			Resources.Register("Sounds/" + s, new AudioClip { name = s });
		foreach (string s in new[] { "mMenu", "mGame01", "mGame02", "mGame03" })
			Resources.Register("Music/" + s, new AudioClip { name = s });
		for (int i = 1; i <= 8; i++) Resources.Register("ssHero01", Sp("ssHero01_" + i));

		Items();
		GameObject hero = Hero();
		Groups();
		Objects(hero);
	}

	// ---- helpers ----

	static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject g = new GameObject(name);
		// SetParent with false keeps the local transform and the next line sets localPosition, so
		// x and y are offsets from the parent; with no parent they are world coordinates and the
		// object is not in roots.
		if (parent) g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static GameObject Root(string name, string screen = null)
	{
		GameObject g = Go(name);
		// Adding the object to roots is what makes it searchable by click and show.
		roots.Add(g);
		if (screen != null) Screen(screen, g);
		return g;
	}

	static void Screen(string name, GameObject g) { screens[name] = g; }

	static void Reg(string path, GameObject g) { Resources.Register(path, g); }

	/// <summary>
	/// A sprite carries only a name and a size; the colliders below are sized to match these
	/// values.
	/// </summary>
	static Sprite Sp(string name, float w = 1, float h = 1) { return new Sprite { name = name, size = new Vector2(w, h) }; }

	static SpriteRenderer Spr(GameObject g, string sprite, float w = 1, float h = 1)
	{
		SpriteRenderer r = g.AddComponent<SpriteRenderer>();
		r.sprite = Sp(sprite, w, h);
		return r;
	}

	static Rigidbody2D Body(GameObject g, float mass = 1, float gravity = 1, RigidbodyType2D type = Dyn)
	{
		Rigidbody2D b = g.AddComponent<Rigidbody2D>();
		b.mass = mass;
		b.gravityScale = gravity;
		b.bodyType = type;
		return b;
	}

	/// <summary>
	/// The joint lives on g and links to the Rigidbody2D on to's object, so that object needs its
	/// body first; a Transform works as well as a script, because GetComponent looks on the same
	/// object.
	/// </summary>
	static void Hinge(GameObject g, Component to) { g.AddComponent<HingeJoint2D>().connectedBody = to.GetComponent<Rigidbody2D>(); }

	// A sprite with (mass > 0) a body and a collider: shape 1 a circle, 2 a box, 0 none.
	static GameObject Thing(GameObject parent, string name, float x, float y, string sprite, float w = 1, float h = 1,
		int shape = 1, float mass = 1, RigidbodyType2D type = Dyn, float gravity = 1)
	{
		GameObject g = Go(name, parent, x, y);
		if (sprite != null) Spr(g, sprite, w, h);
		// Mass 0 leaves the object without a body; the markers, spawners and throwers pass it with
		// shape 0, which makes them a sprite only.
		if (mass > 0) Body(g, mass, gravity, type);
		// The radius is half the width, so a 1.4 wide stone gets radius 0.7; circles ignore the
		// height.
		if (shape == 1) g.AddComponent<CircleCollider2D>().radius = w / 2;
		if (shape == 2) g.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return g;
	}

	static Text Txt(string name, GameObject parent, string text = "")
	{
		Text t = Go(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Button Btn(string name, GameObject parent, Component target, string method, Object argument = null)
	{
		GameObject g = Go(name, parent);
		// pMedia's mute display changes this Image's colour, so every button made here has one.
		g.AddComponent<Image>();
		Button b = g.AddComponent<Button>();
		// With a null target, onClick stays empty, and the shop adds its own listeners later;
		// Program's click invokes onClick on the chosen button.
		if (target) b.onClick.AddListener(target, method, argument);
		return b;
	}

	// A clip of `length` seconds; the event (if any) at `at`, or at the end.
	static AnimationClip Clip(string name, float length, bool loop = false, string ev = null, float at = -1, float rate = 60)
	{
		AnimationClip c = new AnimationClip { name = name, length = length, frameRate = rate, isLooping = loop };
		// A negative at puts the event on the clip's last moment: Clip("aBurn01", 0.5, false,
		// "burnEnd") calls burnEnd at 0.5 s.
		if (ev != null) c.AddEvent(new AnimationEvent { functionName = ev, time = at < 0 ? length : at });
		return c;
	}

	// A clip of still frames (skins) for gotoAndStop: one frame a second.
	static AnimationClip Frames(string name, int frames) { return Clip(name, frames, false, null, -1, 1); }

	static void Anim(GameObject g, params AnimationClip[] clips)
	{
		// One controller holds all the clips given, and playAnim and gotoAndStop look them up by
		// name, so each name should be unique on an object.
		g.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
	}

	// ---- prefabs ----

	static GameObject Item(string name, string sprite, float w, float h, int shape)
	{
		// Item prefabs are unparented and dynamic with mass 1, registered under Items/ plus the
		// name; none of them is a scene root.
		GameObject g = Thing(null, name, 0, 0, sprite, w, h, shape);
		g.AddComponent<pItem>();
		Reg("Items/" + name, g);
		return g;
	}

	static void Items()
	{
		Item("pStone01_1", "sStone01", 1.4f, 1.4f, 1);
		Item("pStone01_2", "sStone01", 1, 1, 1);
		Item("pStone01_3", "sStone01", 0.7f, 0.7f, 1);
		Item("pCactus03", "sCactus03", 0.6f, 1, 2);
		Item("pCactus04", "sCactus04", 0.8f, 0.8f, 2);
		Item("pCactus05", "sCactus05", 0.5f, 1.2f, 2);
		Item("pBoard01", "sBoard01", 3, 0.4f, 2);

		GameObject bee = Go("pBee01");
		bee.AddComponent<pBee>();
		Spr(bee, "sBee01", 0.5f, 0.5f);
		// Gravity 0 keeps the bee from falling, and drag 2 slows it once it is pushed.
		Body(bee, 1, 0).drag = 2;
		bee.AddComponent<CapsuleCollider2D>().size = new Vector2(0.4f, 0.5f);
		Anim(bee, Clip("aBeeFly", 0.2f, true), Clip("aBurn01", 0.5f, false, "burnEnd"));
		Reg("Items/pBee01", bee);
	}

	static T Part<T>(GameObject hero, string name, float x, float y, float mass, float gravity, float r, string skin, int frames,
		params AnimationClip[] more) where T : pHeroPart
	{
		GameObject g = Go(name, hero, x, y);
		T p = g.AddComponent<T>();
		p.skinAnimName = skin;
		// The sprite name is the part's name with its first letter swapped for s (pHead uses
		// sHead); radius r gives a 2r square sprite (head 1 by 1), while r 0 gives a 0.1 by 1
		// strip and no collider below.
		Spr(g, "s" + name.Substring(1), r > 0 ? 2 * r : 0.1f, r > 0 ? 2 * r : 1);
		Body(g, mass, gravity);
		if (r > 0) g.AddComponent<CircleCollider2D>().radius = r;
		List<AnimationClip> clips = new List<AnimationClip>(more);
		// The still-frame clip goes first; its length equals its frame count at one frame a
		// second, so gotoAndStop("aHeroSkin", 3) plays at (3 - 1) / (10 * 1) = 0.2. The ropes have
		// no frames and no extra clips, so they get no Animator.
		if (frames > 0) clips.Insert(0, Frames(skin, frames));
		if (clips.Count > 0) Anim(g, clips.ToArray());
		return p;
	}

	// The hero: head (face, eyes, pupils), hat, hands on the head, ropes on the hands and balloons
	// on the ropes (hinges). The balloons set their own velocity up; heavier than the rest, they
	// drag it along.
	static GameObject Hero()
	{
		GameObject h = Go("pHero");
		pHero hero = h.AddComponent<pHero>();
		// The prefab is a hero in play; Preview copies it and turns this flag off.
		hero.inGame = true;

		pHead head = Part<pHead>(h, "pHead", 0, 0, 0.5f, 1, 0.5f, "aHeroSkin", 10);
		hero.head = head;
		// The face is a plain child of the head with no body, so it moves with the head and not by
		// physics.
		GameObject f = Go("pFace", head.gameObject, 0, 0.05f);
		pFace face = f.AddComponent<pFace>();
		head.face = face;
		Spr(f, "sFace", 0.8f, 0.8f);
		// aFaceSkin has two still frames; the gloomy and glad clips call showEyes when they end,
		// after 1 s.
		Anim(f, Frames("aFaceSkin", 2), Clip("aFaceFall", 0.5f),
			Clip("aFaceGloomy", 1, false, "showEyes"), Clip("aFaceGlad", 1, false, "showEyes"));
		GameObject eyes = Go("pEyes", f, 0, 0.1f);
		face.eyes = eyes.AddComponent<pEyes>();
		Spr(eyes, "sEyes", 0.5f, 0.2f);
		Anim(eyes, Clip("aEyesBlink", 0.25f));
		face.pupil1 = Go("pPupil1", f, -0.12f, 0.1f);
		face.pupil2 = Go("pPupil2", f, 0.12f, 0.1f);
		Spr(face.pupil1, "sPupil", 0.08f, 0.08f);
		Spr(face.pupil2, "sPupil", 0.08f, 0.08f);

		// A gravity scale of -1 pulls the hat upward while the hinge holds it to the head; with
		// radius 0 it has no collider.
		Hinge(Part<pHat>(h, "pHat", 0, 0.55f, 0.05f, -1, 0, "aHatSkin", 8).gameObject, head);
		pHeroPart handL = Part<pHeroPart>(h, "pHandL", -0.5f, 0.5f, 0.1f, 1, 0.15f, "aHandSkin", 20);
		pHeroPart handR = Part<pHeroPart>(h, "pHandR", 0.5f, 0.5f, 0.1f, 1, 0.15f, "aHandSkin", 20);
		Hinge(handL.gameObject, head);
		Hinge(handR.gameObject, head);
		// The ropes are light (0.02), have no skin and no collider, and hang between the hands and
		// the balloons.
		pHeroPart ropeL = Part<pHeroPart>(h, "pRopeL", -0.75f, 1.5f, 0.02f, 1, 0, "", 0);
		pHeroPart ropeR = Part<pHeroPart>(h, "pRopeR", 0.75f, 1.5f, 0.02f, 1, 0, "", 0);
		Hinge(ropeL.gameObject, handL);
		Hinge(ropeR.gameObject, handR);
		foreach (pHeroPart rope in new[] { ropeL, ropeR })
		{
			// s is -1 for the left rope and 1 for the right, which puts the balloons at x -1 and
			// 1, the climbing lanes named above Groups.
			float s = rope == ropeL ? -1 : 1;
			// A balloon weighs 1, twice the head, and has gravity scale -0.5, so on its own it
			// rises.
			pBalloon b = Part<pBalloon>(h, s < 0 ? "pBalloonL" : "pBalloonR", s, 2.6f, 1, -0.5f, 0.45f, "aBalloonSkin", 11,
				Clip("aBalloonBurst", 0.4f, false, "endBurst"));
			Hinge(b.gameObject, rope);
			if (s < 0) head.balloonL = b.gameObject; else head.balloonR = b.gameObject;
		}
		// The same object is the registered prefab, the game's hero0 and the source of both
		// previews; it is not added to roots.
		Reg("Prefabs/pHero", h);
		return h;
	}

	static GameObject Group(string path, int difficulty, float period, bool tutorial = false)
	{
		// The name drops the first four characters of the path, so g00/g00_01 becomes g00_01; each
		// path needs a three-character folder and a slash.
		GameObject g = Go(path.Substring(4));
		pGroup p = g.AddComponent<pGroup>();
		p.difficulty = difficulty;
		p.period = period;
		p.isTutorial = tutorial;
		return g;
	}

	static pItem Sleeping(GameObject group, float x, float y, float size = 1)
	{
		// Sleeping stones are static circles; size sets both the sprite and the collider's
		// diameter.
		pItem s = Thing(group, "pStone", x, y, "sStone01", size, size, 1, 1, Stat).AddComponent<pItem>();
		s.isSleep = true;
		return s;
	}

	static GameObject Cactus(GameObject parent, string name, float x, float y, string clip, float fireAt, RigidbodyType2D type, GameObject thorn)
	{
		GameObject c = Thing(parent, name, x, y, "sCactusA", 0.6f, 1.2f, 2, 0.5f, type);
		pCactusA a = c.AddComponent<pCactusA>();
		a.thorn0 = thorn;
		a.hand1 = Go("Hand1", c, 0.35f, 0.3f);
		a.hand2 = Go("Hand2", c, 0.35f, -0.2f);
		// The clip loops every 2 * fireAt seconds with fire at fireAt, so fireAt 0.5 fires once a
		// second, half a second into each loop.
		Anim(c, Clip(clip, 2 * fireAt, true, "fire", fireAt));
		return c;
	}

	// Groups, in the group's frame: the generator puts it at the view's centre, so the screen
	// spans y -7.25..7.25 and x -4.1..4.1 then; the balloons climb at x -1 and 1.
	static void Groups()
	{
		GameObject g = Group("g00/g00_01", 1, 3);   // level marker: the number, child 1 the marker
		// The number at y 8 and the marker at 7.5 lie above the top edge 7.25 while the group is
		// centred.
		Go("tLevel", g, 0, 8).AddComponent<Text>().text = "1";
		Thing(g, "pMarker", 0, 7.5f, "sMarker", 2, 1, 0, 0).AddComponent<pMarker>();
		Reg("g00/g00_01", g);

		g = Group("g00/g00_02", 1, 2, true);   // tutorial: a stone only the circle wakes
		Sleeping(g, 0, 2.5f, 0.5f).isAwakeOnlyByCircle = true;
		Reg("g00/g00_02", g);

		g = Group("g00/g00_03", 1, 6);
		// A drop point is a sprite with no body or collider, placed above the view.
		Thing(g, "pDrop", 1, 9, "sStone01", 1, 1, 0, 0).AddComponent<pDrop>();
		Sleeping(g, -1, 11);
		Reg("g00/g00_03", g);

		foreach (string p in new[] { "g00/g00_11", "g00/g00_12" })   // the first rocks of Mexico, Peru
		{
			g = Group(p, 0, 4);
			// Both rocks sit near the bottom edge -7.25, one on each side, held in place by static
			// bodies.
			Thing(g, "pStone", -3, -6.5f, "sStone01", 1, 1, 1, 1, Stat).AddComponent<pItem>();
			Thing(g, "pStone", 3.2f, -6.9f, "sStone01", 1.2f, 1.2f, 1, 1, Stat).AddComponent<pItem>();
			Reg(p, g);
		}

		// g01: drops of stones and cactuses, a stone on a swinging joint, a sleeping stone
		g = Group("g01/g01_01", 1, 8);
		Thing(g, "pDrop", 1, 9.5f, "sStone01", 1, 1, 0, 0).AddComponent<pDrop>().period = 0.7f;
		Thing(g, "pDrop", -1, 10.5f, "sCircleCactus", 1, 1, 0, 0).AddComponent<pDrop>().period = 0.9f;
		GameObject hung = Thing(g, "pStone", 2.5f, 10.8f, "sStone01");
		hung.AddComponent<pItem>();
		// The static joint is 1.2 above the dynamic stone, and the hinge on the joint takes the
		// stone's body, so the stone hangs from a fixed point.
		GameObject joint = Thing(g, "pJoint", 2.5f, 12, "sJoint", 0.3f, 0.3f, 0, 1, Stat);
		joint.AddComponent<pJoint>();
		Hinge(joint, hung.transform);
		Sleeping(g, 0, 11);
		Reg("g01/g01_01", g);

		// g02: throws of cactuses and boards, a falling board, a blow-up of stones
		g = Group("g02/g02_01", 2, 9);
		// The throwers stand at x -4 and 4, at the side edges of the view.
		Thing(g, "pThrow", -4, 8, "sThrow", 1, 1, 0, 0).AddComponent<pThrow>();
		Thing(g, "pThrowBoard", 4, 10, "sThrow", 1, 1, 0, 0).AddComponent<pThrowBoard>().period = 0.8f;
		Thing(g, "pDropBoard", 0, 12, "sBoard01", 3, 0.4f, 0, 0).AddComponent<pDropBoard>();
		GameObject blow = Thing(g, "pBlowup", 0, 16, "sBlowup", 1, 1, 0, 0);
		blow.AddComponent<pBlowup>();
		foreach (Vector2 v in new[] { new Vector2(-0.8f, -0.8f), new Vector2(0.8f, -0.8f), new Vector2(-0.8f, 0.8f), new Vector2(0.8f, 0.8f) })
			Sleeping(blow, v.x, v.y, 0.7f);
		Reg("g02/g02_01", g);

		// g03: a mill, a cactus shooting thorns, cactuses risen by balloons, a mesh mask, a spinning board
		GameObject thorn = Thing(null, "pThorn", 0, 0, "sThorn", 0.6f, 0.15f, 2, 0.1f, Dyn, 0);
		thorn.AddComponent<pThorn>();
		Reg("Prefabs/pThorn", thorn);

		// gCA belongs to no group: a balloon above a rope above a dynamic cactus, with balloon and
		// cactus both hinged to the rope; pGenCA gets it as gCA0.
		GameObject gca = Go("gCA");
		gca.AddComponent<pObj>();
		GameObject ball = Thing(gca, "pBalloonA", 0, 1.6f, "sBalloonA", 0.9f, 0.9f, 1);
		ball.AddComponent<pBalloonA>();
		Anim(ball, Clip("aBalloonABurst", 0.4f, false, "endBurst"));
		GameObject rope = Thing(gca, "Rope", 0, 0.8f, "sRope", 0.05f, 0.6f, 0, 0.1f);
		rope.AddComponent<pObj>();
		Hinge(ball, rope.transform);
		Hinge(Cactus(gca, "pCactusA02", 0, 0, "aCactus02", 0.4f, Dyn, thorn), rope.transform);
		Reg("Prefabs/gCA", gca);

		g = Group("g03/g03_01", 3, 9);
		// The mill is dynamic but has gravity scale 0, so it doesn't fall.
		pMill mill = Thing(g, "pMill", 3.3f, 9, "sMill", 2.5f, 0.3f, 2, 1, Dyn, 0).AddComponent<pMill>();
		mill.aVelocity = 120;
		mill.lenToHeadTrigger = 6;
		// A static cactus near the left edge; fireAt 0.5 makes it fire every second.
		Cactus(g, "pCactusA01", -3.5f, 10, "aCactus01", 0.5f, Stat, thorn);
		// The generator sits at y -9.5, below the bottom edge -7.25.
		pGenCA gen = Go("pGenCA", g, 1, -9.5f).AddComponent<pGenCA>();
		gen.gCA0 = gca;
		gen.dropDelay = 1;
		GameObject mask = Go("pMeshMask", g, -3, 12);
		mask.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1.3f, 0.5f), new Vector2(0, 1.2f), new Vector2(-1.2f, 0.4f) };
		pMeshMask mm = mask.AddComponent<pMeshMask>();
		mm.textureMaterial = new Material { name = "mGround" };
		mm.lineMaterial = new Material { name = "mLine" };
		pItem spin = Thing(g, "pBoard", 0, 13, "sBoard01", 3, 0.4f, 2, 1, Stat).AddComponent<pItem>();
		spin.aVelocity = 90;
		spin.yStartAV = 0.9f;
		Reg("g03/g03_01", g);

		// g04: bats (one flies across, one at the hero), a swinging cactus, stones woken by the group
		g = Group("g04/g04_01", 1, 8);
		g.GetComponent<pGroup>().awakeGroupLen = 3;
		foreach (float x in new[] { 0f, -2.5f })
		{
			// The first bat starts at (0, 9), above the view; the second starts at (-2.5, 6),
			// already inside it, and is the one sent to the hero after 3.
			GameObject b = Go("pBat", g, x, x == 0 ? 9 : 6);
			Spr(b, "sBat", 1.4f, 0.6f);
			// Mass 50 makes a bat far heavier than any part of the hero (head 0.5, balloons 1);
			// drag 2 damps it.
			Body(b, 50).drag = 2;
			b.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.7f, 0), new Vector2(0, 0.3f), new Vector2(0.7f, 0), new Vector2(0, -0.3f) };
			Anim(b, Clip("aBatFly", 0.5f, true));
			pBat bat = b.AddComponent<pBat>();
			if (x == 0) bat.dirHoriz = 1;
			else { bat.isFlyToHero = true; bat.delayToHero = 3; }
		}
		// Shape 0 and mass 0 give only a 0.3 wide sprite; the box collider added next is 0.6 wide,
		// twice the sprite.
		GameObject cm = Thing(g, "pCactusM", 1, 12, "sCactusM", 0.3f, 1.2f, 0, 0);
		cm.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 1.2f);
		cm.AddComponent<pItem>();
		cm.AddComponent<pCactusM>();
		Sleeping(g, -1, 11);
		Sleeping(g, 1, 14);
		Reg("g04/g04_01", g);

		// g05: a thrower of boulders, a flipping board, a stone falling once seen, a leaving stone
		g = Group("g05/g05_01", 2, 8);
		Thing(g, "pThrow", 4, 9, "sThrow", 1, 1, 0, 0).AddComponent<pThrow>().isBoulder = true;
		pItem flip = Thing(g, "pBoard", -1.5f, 10, "sBoard01", 3, 0.4f, 2, 1, Stat).AddComponent<pItem>();
		flip.aVelocity = 1;
		flip.yStartAV = 0.8f;
		flip.isFlip = true;
		Thing(g, "pStone", 1, 11, "sStone01", 1, 1, 1, 1, Kin).AddComponent<pItem>().yStartDyn = 0.7f;
		// Gravity scale 0.3 makes this dynamic stone fall slowly.
		Thing(g, "pStone", -1, 12, "sStone01", 1, 1, 1, 1, Dyn, 0.3f).AddComponent<pItem>().canLeaveScreen = true;
		Reg("g05/g05_01", g);

		// g11: Peru's bees, nine generators around the view (the first waves use the top ones)
		g = Go("g11_01");
		g.AddComponent<pGroupBee>();
		// The top three stand at y 7.6, just above the view; the side ones stand at x -4.3 and
		// 4.3, just outside the half-width 4.1, at y 3, 0 and -3.
		float[] gx = { -2, 0, 2, -4.3f, 4.3f, -4.3f, 4.3f, -4.3f, 4.3f }, gy = { 7.6f, 7.6f, 7.6f, 3, 3, 0, 0, -3, -3 };
		for (int i = 0; i < 9; i++) Go("pGenBee", g, gx[i], gy[i]).AddComponent<pGenBee>();
		Reg("g11/g11_01", g);
	}

	// ---- the scene ----

	static void Objects(GameObject hero)
	{
		GameObject cam = Root("Main Camera");
		cam.transform.position = new Vector3(0, 0, -10);
		Camera camera = cam.AddComponent<Camera>();
		// The orthographic size is the half-height, so the view spans y -7.25..7.25; at 1080 by
		// 1920 the half-width is 7.25 * 1080 / 1920 ≈ 4.08, the 4.1 the groups use.
		camera.orthographicSize = 7.25f;
		cam.AddComponent<pCamera>();

		GameObject main = Root("MAIN");
		// Items, under MAIN, becomes the parent that pGen is given for spawned items.
		GameObject items = Go("Items", main);

		GameObject gc = Root("GameCenter");
		pGameCenter center = gc.AddComponent<pGameCenter>();
		GameObject adsGo = Root("Ads");
		pAds ads = adsGo.AddComponent<pAds>();
		ads.tDebug = Txt("tDebug", adsGo);

		// Game: HUD, the circle (its Fire child for Peru), the background of the mode and the clouds
		GameObject game = Root("Game", "Game");
		pGame pg = game.AddComponent<pGame>();
		pg.mainParent = main;
		pg.hero0 = hero;
		GameObject canvas = Go("Canvas", game);
		pg.canvasMain = canvas.AddComponent<Canvas>();
		pg.tInfo = Txt("tInfo", canvas);
		pg.tInfoBest = Txt("tInfoBest", canvas);
		pg.tMode = Txt("tMode", canvas);
		pg.bGodMode = Btn("GodMode", canvas, pg, "switchGodMode").gameObject;
		Btn("Levels", canvas, pg, "openSelector");
		Text tInfoDebug = Txt("tInfoDebug", canvas);
		GameObject circle = Go("Circle", game, 0, 4);
		circle.AddComponent<pCircle>();
		Spr(circle, "sCircle");
		Body(circle, 10, 0);
		circle.AddComponent<CircleCollider2D>().radius = 0.5f;
		// The circle has mass 10 and no gravity; the TargetJoint2D pulls it toward the world point
		// (0, 4), where it starts.
		circle.AddComponent<TargetJoint2D>().target = new Vector2(0, 4);
		Spr(Go("Fire", circle), "sFire");
		pg.bg = Go("Bg", game);
		// 8.2 by 14.5 is twice the half-width 4.1 and the half-height 7.25, so the background
		// fills the view.
		Spr(pg.bg, "sBg01", 8.2f, 14.5f);
		pg.lSpritesBg = new[] { Sp("sBg01", 8.2f, 14.5f), Sp("sBg02", 8.2f, 14.5f), Sp("sBg03", 8.2f, 14.5f) };
		GameObject bg = Go("pBg", game);
		bg.AddComponent<pBg>();
		GameObject clouds = Go("pClouds", bg);
		clouds.AddComponent<pClouds>();
		for (int i = 0; i < 3; i++)
		{
			// The clouds sit at (-2, -4), (0.5, 1) and (3, 6); only the third also gets pCloudM.
			GameObject c = Go("pCloud", clouds, -2 + 2.5f * i, -4 + 5 * i);
			Spr(c, "sCloud0" + (i + 1), 3.5f, 1.5f);
			c.AddComponent<pCloud>();
			if (i == 2) c.AddComponent<pCloudM>();
		}

		pGen gen = Root("pGen").AddComponent<pGen>();
		gen.itemsParent = items;
		gen.tInfoDebug = tInfoDebug;

		// Main menu: child 0 its background, child 1 the intro; Info and GDPR panels
		GameObject menu = Root("MainMenu", "MainMenu");
		Spr(Go("MenuBg", menu), "sMenuBg");
		GameObject intro = Go("Intro", menu);
		intro.AddComponent<pObj>();
		Anim(intro, Clip("aMainMenu", 2.5f));
		pMainMenu mm = menu.AddComponent<pMainMenu>();
		Btn("Play", menu, mm, "bPlay");
		Btn("Info", menu, mm, "bInfo");
		Btn("GDPR", menu, mm, "bGDPR");
		Btn("Twitter", menu, mm, "bTw");
		Btn("Facebook", menu, mm, "bFb");
		Btn("Site", menu, mm, "bRenvivanCom");
		Btn("RemoveAds", menu, mm, "bRemoveAds");
		GameObject info = Go("Info", menu);
		mm.menuInfo = info.AddComponent<pObj>();
		Anim(info, Clip("aInfoOpen", 0.5f), Clip("aInfoClose", 0.5f));
		Btn("InfoClose", info, mm, "closeInfo");
		GameObject gdpr = Go("GDPR", menu);
		mm.menuGDPR = gdpr.AddComponent<pObj>();
		Anim(gdpr, Clip("aGDPROpen", 0.5f), Clip("aGDPRClose", 0.5f));
		Btn("GDPRClose", gdpr, mm, "closeGDPR");
		Btn("GDPRAgree", gdpr, mm, "bGDPRAgree");
		Btn("GDPRGoogle", gdpr, mm, "bGDPRGoogle");
		Btn("GDPRRenvivan", gdpr, mm, "bGDPRRenvivan");

		// Location: the mode, best, next and previous; Options panel
		GameObject loc = Root("Location", "Location");
		pLocation pl = loc.AddComponent<pLocation>();
		pl.bg = Go("LocBg", loc);
		Spr(pl.bg, "sLoc01");
		pl.lSpritesBg = new[] { Sp("sLoc01"), Sp("sLoc02"), Sp("sLoc03") };
		pl.tLocName = Txt("tLocName", loc);
		pl.tLocBest = Txt("tLocBest", loc);
		pl.tLocNext = Txt("tLocNext", loc);
		pl.tLocPrev = Txt("tLocPrev", loc);
		pl.tComingSoon = Txt("tComingSoon", loc, "Coming soon");
		pl.bLocNext = Btn("Next", loc, pl, "bNextLoc");
		pl.bLocPrev = Btn("Prev", loc, pl, "bPrevLoc");
		pl.bPlay = Btn("PlayGame", loc, pl, "bPlayGame");
		Btn("Back", loc, pl, "bBack");
		Btn("Options", loc, pl, "bOptions");
		Btn("Shop", loc, pl, "bShop");
		// This button calls the game center object, not pLocation.
		Btn("Leaderboards", loc, center, "showLeadreboards");
		GameObject opt = Go("Options", loc);
		pl.menuOptions = opt.AddComponent<pObj>();
		Anim(opt, Clip("aOptionsOpen", 0.5f), Clip("aOptionsClose", 0.5f));
		// pLocation keeps the Music and Sound buttons; pMedia's toggles take such a button and set
		// its Image alpha to 0.5 when muted and to 1 otherwise.
		pl.bMusic = Btn("Music", opt, pl, "muteMusic");
		pl.bSound = Btn("Sound", opt, pl, "muteSound");
		Btn("ClearProgress", opt, pl, "bClearProgress");
		Btn("Rate", opt, pl, "bRate");
		Btn("Share", opt, pl, "bShare");
		Btn("OptionsClose", opt, pl, "closeOptions");

		// Dims: the foreground one calls back at the end of aDim
		AnimationClip[] dims = { Clip("aDim", 0.4f, false, "dimCallback"), Clip("aDimHide", 0.4f), Clip("aDimBg", 0.3f), Clip("aDimBgHide", 0.3f) };
		foreach (string n in new[] { "Dim", "DimBG" })
		{
			GameObject d = Root(n);
			d.AddComponent<Image>();
			d.AddComponent<pDim>();
			Anim(d, dims);
		}

		// Continue: a hero in the chosen skins, the countdown, No thanks and the video button
		GameObject cont = Root("Continue", "Continue");
		pContinue pc = cont.AddComponent<pContinue>();
		pc.hero = Preview(hero, cont, 1);
		pc.tTimer = Txt("tTimer", cont);
		pc.bNoThanks = Btn("NoThanks", cont, pg, "bNoThanksCont");
		// The video button has two listeners: cancelClose on pContinue, then showRewarded on the
		// ads object.
		Button video = Btn("Continue", cont, pc, "cancelClose");
		video.onClick.AddListener(ads, "showRewarded", null);
		video.gameObject.AddComponent<pVideoAvailable>();

		GameObject rate = Root("Rate", "Rate");
		pRate pr = rate.AddComponent<pRate>();
		Anim(rate, Clip("aRateShow", 0.5f));
		pr.bNoThanks = Btn("NoThanks", rate, pg, "bNoThanksRate");
		Button rateNow = Btn("RateNow", rate, pl, "bRate");
		// RateNow calls pLocation's bRate, then pGame's leaveGameRate.
		rateNow.onClick.AddListener(pg, "leaveGameRate");

		// Shop (in canvas units, 100 a world unit): tabs, rows of cells, Back. The rows start
		// (and hide) before the shop does.
		GameObject shop = Root("Shop", "Shop");
		shop.transform.localScale = new Vector3(0.01f, 0.01f, 1);
		List<pTab> tabs = new List<pTab>();
		List<pScroll> rows = new List<pScroll>();
		foreach (string n in new[] { "Clothes", "Hats", "Balloons" })
		{
			// Tabs get no target from Btn; pTab is added to the button's own object afterwards,
			// and its click is wired then.
			Button b = Btn(n, shop, null, null);
			pTab t = b.gameObject.AddComponent<pTab>();
			t.sprite0 = Sp("sTab0");
			t.sprite1 = Sp("sTab1");
			b.GetComponent<Image>().sprite = t.sprite0;
			b.onClick.AddListener(t, "click");
			tabs.Add(t);
			rows.Add(Go(n + "Row", shop).AddComponent<pScroll>());
		}
		// Back gets no listener yet: pShop is created on the next line, and bBack is wired once it
		// exists.
		Button back = Btn("ShopBack", shop, null, null);
		pShop ps = shop.AddComponent<pShop>();
		// shopClosed fires at the end of the 0.5 s closing clip.
		Anim(shop, Clip("aShopOpen", 0.5f), Clip("aShopClose", 0.5f, false, "shopClosed"));
		ps.lTabs = tabs;
		ps.lScrolls = rows;
		back.onClick.AddListener(ps, "bBack");

		GameObject cellGo = Go("Cell");
		pCell cell = cellGo.AddComponent<pCell>();
		// Inside the shop's 0.01 scale, a preview scaled by 100 comes out at world size 1.
		cell.hero = Preview(hero, cellGo, 100);
		cell.tTitle = Txt("tTitle", cellGo);
		cell.selectButton = Btn("Select", cellGo, cell, "bSelect");
		cell.adsShopButton = Btn("AdsShop", cellGo, cell, "bAdsShop");
		cell.frame = Go("Frame", cellGo);
		// frame0 is the sprite the frame shows at the start; frame1 is a separate sprite kept for
		// the script.
		cell.frame0 = Spr(cell.frame, "sFrame0").sprite;
		cell.frame1 = Sp("sFrame1");
		// The cell is a prefab outside roots; pShop gets it as cell0.
		Reg("Prefabs/pCell", cellGo);
		ps.cell0 = cell;

		// Level selector: its background, the scroll of icons, the icon prefab
		GameObject sel = Root("Selector");
		sel.transform.localScale = new Vector3(0.01f, 0.01f, 1);
		pSelector psel = sel.AddComponent<pSelector>();
		psel.bg = Go("SelectorBg", sel);
		Spr(psel.bg, "sSelectorBg");
		// The Selector screen is this background, not the root, and it starts inactive, so show
		// lists Selector only once something activates it.
		psel.bg.SetActive(false);
		Screen("Selector", psel.bg);
		psel.iconsScroll = Go("Icons", sel).AddComponent<pScroll>();
		psel.iconsScroll.isVert = true;
		GameObject icon = Go("LevelIcon");
		pLevelIcon li = icon.AddComponent<pLevelIcon>();
		Btn("Level", icon, li, "openLevel");
		li.tLabel = Txt("tLabel", icon);
		Reg("Prefabs/pLevelIcon", icon);
		psel.icon0 = icon;

		// Preload is the last root; its hide clip calls preloadHidden at 0.5 s.
		GameObject pre = Root("Preload");
		Spr(Go("Splash", pre), "sSplash");
		pre.AddComponent<pPreload>();
		Anim(pre, Clip("aPreloadHide", 0.5f, false, "preloadHidden"));

		// These panels are children of Location and MainMenu; show tests activeInHierarchy, so a
		// panel is listed only while it and its screen are both active.
		Screen("Options", opt);
		Screen("Info", info);
		Screen("GDPR", gdpr);
	}

	// A hero shown on a screen (no physics: not in game).
	static pHero Preview(GameObject hero, GameObject parent, float scale)
	{
		// Instantiate copies the hero with inGame still true; the copy is renamed pHero because
		// Unity appends (Clone) to a copy's name.
		GameObject h = Object.Instantiate(hero);
		h.name = "pHero";
		// Passing false keeps the clone's local transform, so it sits at the parent's origin
		// before the scaling.
		h.transform.SetParent(parent.transform, false);
		h.transform.localScale = new Vector3(scale, scale, 1);
		pHero p = h.GetComponent<pHero>();
		p.inGame = false;
		return p;
	}
}
