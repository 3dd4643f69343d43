/*
 * Drives whole-game scenarios through PlayTest's helpers. Each test sends player commands with Do:
 * waits in game seconds, clicks by button name, touches, moves and debug loads. It then checks
 * which screens are active with Shown, the shown texts with TextOf, and the sound, ad, url and
 * share lines captured by Printed. Printed empties the capture, so a bare Printed() call throws
 * earlier lines away and the next assertion sees only what followed. Restart rebuilds the scene
 * over the same PlayerPrefs store, which is how settings and bests are tested across launches.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Launch, main menu, location, options, a run in Mexico, the circle, obstacles.
public class MenuAndRunTests : PlayTest
{
	[Fact]
	public void LaunchShowsSplashThenMenuIntroAndMusic()
	{
		// The splash is checked as the Preload root's only child. At 2.5 s it is still there and
		// no menu music has played. By 4 s it is gone, mMenu has played and MainMenu shows, which
		// is why most tests begin with wait 4.
		Transform preload = Scene.roots.First(r => r.name == "Preload").transform;
		Do("wait 2.5");
		Assert.DoesNotContain("play mMenu", Printed());
		Assert.Equal(1, preload.childCount);
		Do("wait 1.5");
		Assert.Contains("play mMenu", Printed());
		Assert.Equal(0, preload.childCount);
		Assert.True(Shown("MainMenu"));
		NoErrors();
	}

	[Fact]
	public void InfoAndGdprPanelsOpenAndClose()
	{
		// Closing waits 1.5 s against 1 s for opening before the panel is checked. GDPRAgree must
		// hide the panel just as GDPRClose does.
		Do("wait 4", "click Info", "wait 1");
		Assert.True(Shown("Info"));
		Do("click InfoClose", "wait 1.5");
		Assert.False(Shown("Info"));
		Do("click GDPR", "wait 1");
		Assert.True(Shown("GDPR"));
		Do("click GDPRClose", "wait 1.5");
		Assert.False(Shown("GDPR"));
		Do("click GDPR", "wait 1", "click GDPRAgree", "wait 1.5");
		Assert.False(Shown("GDPR"));
		Assert.Contains("play mClick01", Printed());
		NoErrors();
	}

	[Fact]
	public void LinksOpenAndRateIsRemembered()
	{
		// Every click runs in one batch so that a single Printed call returns all the url lines.
		// Rate lives on the Options panel, which is reached through Play.
		Do("wait 4", "click Twitter", "click Facebook", "click Site", "click GDPR", "wait 1", "click GDPRGoogle", "click GDPRRenvivan",
			"click GDPRClose", "wait 1.5", "click Play", "wait 1", "click Options", "wait 1", "click Rate");
		// TrimEntries strips the '\r' a Windows line ending leaves after splitting on '\n', so
		// whole lines compare equal.
		string[] p = Printed().Split('\n', StringSplitOptions.TrimEntries);
		Assert.Contains("open url https://twitter.com/RenvivanGames", p);
		Assert.Contains("open url https://facebook.com/RenvivanGames", p);
		Assert.Contains("open url http://www.renvivan.com", p);
		Assert.Contains("open url https://www.google.com/about/company/user-consent-policy.html", p);
		Assert.Contains("open url http://www.renvivan.com/pp.html", p);
		Assert.Contains("open url market://details?id=com.renvivan.PRU", p);
		// Restart keeps the store, so a true isRateClicked in the new launch shows the Rate click
		// was saved and not only held in memory.
		Restart();
		Do("wait 0.1");
		Assert.True(pGame.GAME.isRateClicked);
		NoErrors();
	}

	[Fact]
	public void PlayShowsLocationAndOneInterstitialALaunch()
	{
		Do("wait 4");
		// Drops the launch's lines, so p holds only what the Play click caused.
		Printed();
		Do("click Play", "wait 1");
		string p = Printed();
		Assert.True(Shown("Location"));
		Assert.False(Shown("MainMenu"));
		Assert.Equal("Mexico", TextOf("tLocName"));
		// The store is empty at the start of every test, so the first mode's best reads 0.
		Assert.Equal("Best: 0 m", TextOf("tLocBest"));
		Assert.Equal("Peru", TextOf("tLocNext"));
		// The first mode's Prev wraps round to the last mode.
		Assert.Equal("Russia", TextOf("tLocPrev"));
		Assert.Contains("play mGame01", p);
		Assert.Contains("ad shown interstitial", p);
		// A second Play in the same launch prints no ad line, so the interstitial comes once a
		// launch.
		Do("click Back", "wait 1", "click Play", "wait 1");
		Assert.True(Shown("Location"));
		Assert.DoesNotContain("ad shown", Printed());
		NoErrors();
	}

	[Fact]
	public void NextAndPrevCycleModes()
	{
		Do("wait 4", "click Play", "wait 1");
		// Set as if a level had been picked in the selector; the check after Next shows that
		// changing mode resets it to -1.
		pGen.GEN.rDebug = 2;   // a level picked in the selector
		Printed();
		Do("click Next", "wait 1");
		Assert.Equal("Peru", TextOf("tLocName"));
		Assert.Equal("Russia", TextOf("tLocNext"));
		Assert.Equal("Mexico", TextOf("tLocPrev"));
		Assert.Contains("play mGame02", Printed());
		Assert.Equal(-1, pGen.GEN.rDebug);
		Do("click Next", "wait 1");
		Assert.Equal("Russia", TextOf("tLocName"));
		// The third mode is not playable: it shows Coming soon and has no PlayGame button, so Do
		// reports the missing button instead of starting a run.
		Assert.Equal("Coming soon", TextOf("tComingSoon"));
		Printed();
		Do("click PlayGame");
		Assert.Contains("no button PlayGame", Printed());
		// Next from the last mode wraps to Mexico, where tComingSoon is hidden and TextOf returns
		// null.
		Do("click Next", "wait 1");
		Assert.Equal("Mexico", TextOf("tLocName"));
		Assert.Null(TextOf("tComingSoon"));
		Do("click Prev", "wait 1");
		Assert.Equal("Russia", TextOf("tLocName"));
		NoErrors();
	}

	[Fact]
	public void BackReturnsToMainMenu()
	{
		Do("wait 4", "click Play", "wait 1");
		Printed();
		Do("click Back", "wait 1");
		Assert.True(Shown("MainMenu"));
		Assert.False(Shown("Location"));
		Assert.Contains("play mMenu", Printed());
		NoErrors();
	}

	[Fact]
	public void OptionsMuteMusicAndSoundAcrossLaunches()
	{
		Do("wait 4", "click Play", "wait 1", "click Options", "wait 1");
		Assert.True(Shown("Options"));
		Do("click Music", "click Sound");
		// Alpha 0.5 marks a muted toggle.
		Assert.Equal(0.5f, pLocation.LOCATION.bMusic.GetComponent<Image>().color.a);
		Assert.Equal(0.5f, pLocation.LOCATION.bSound.GetComponent<Image>().color.a);
		Printed();
		Do("click OptionsClose", "wait 1.5", "click Next", "wait 1");
		Assert.False(Shown("Options"));
		Assert.Equal("Peru", TextOf("tLocName"));
		// With both muted, neither the mode change's music nor any click sound is printed.
		Assert.DoesNotContain("play", Printed());
		// The mute state must survive a new launch, so the second launch stays silent too.
		Restart();
		Do("wait 4", "click Play", "wait 1", "click Options", "wait 1");
		Assert.DoesNotContain("play", Printed());
		Assert.Equal(0.5f, pLocation.LOCATION.bMusic.GetComponent<Image>().color.a);
		Assert.Equal(0.5f, pLocation.LOCATION.bSound.GetComponent<Image>().color.a);
		Do("click Music", "click Sound");
		Assert.Equal(1f, pLocation.LOCATION.bMusic.GetComponent<Image>().color.a);
		Assert.Equal(1f, pLocation.LOCATION.bSound.GetComponent<Image>().color.a);
		// Music is unmuted while sound is still muted, so that click plays only the mode's music.
		// The Sound click then plays its own click sound, giving exactly these two lines in this
		// order.
		Assert.Equal(new[] { "play mGame01", "play mClick02" }, Printed().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
		NoErrors();
	}

	[Fact]
	public void ClearProgressErasesBothBests()
	{
		// The bests are written before a launch, and Restart makes the game read them.
		PlayerPrefs.SetFloat("distanceBest1", 42);
		PlayerPrefs.SetFloat("distanceBest2", 17);
		PlayerPrefs.Save();
		Restart();
		Do("wait 4", "click Play", "wait 1");
		Assert.Equal("Best: 42 m", TextOf("tLocBest"));
		Do("click Options", "wait 1", "click ClearProgress");
		// ClearProgress updates the shown best at once, and the Peru check below shows it cleared
		// the second mode's best as well.
		Assert.Equal("Best: 0 m", TextOf("tLocBest"));
		Do("click OptionsClose", "wait 1.5", "click Next", "wait 1");
		Assert.Equal("Peru", TextOf("tLocName"));
		Assert.Equal("Best: 0 m", TextOf("tLocBest"));
		NoErrors();
	}

	[Fact]
	public void ShareSendsTextAndStoreLink()
	{
		Do("wait 4", "click Play", "wait 1", "click Options", "wait 1");
		Printed();
		Do("click Share");
		// Trim drops the line ending Printed leaves after the single share line.
		Assert.Equal("share Check out the cool game #PanchoRiseUp :)  https://play.google.com/store/apps/details?id=com.renvivan.PRU", Printed().Trim());
		NoErrors();
	}

	[Fact]
	public void RunInMexicoPlaysTutorialSavesBestAndShowsAdEveryThirdRun()
	{
		Do("wait 4", "click Play", "wait 1");
		Printed();
		Do("click PlayGame", "wait 2");
		Assert.True(Shown("Game"));
		// The first run of a fresh store plays the tutorial group g00_02.
		Assert.Equal("g00_02 (1)", TextOf("tInfoDebug"));
		float y = pHead.HEAD.transform.position.y;
		Do("wait 4");
		float stop = pHead.HEAD.transform.position.y;
		Assert.True(stop > y + 1);
		Do("wait 3");   // the tutorial waits for the finger
		// While the tutorial waits for the finger, the head stays within 0.05 of where it stopped.
		Assert.Equal(stop, pHead.HEAD.transform.position.y, 0.05f);
		// A drag ends the wait, and the camera then climbs above 2.
		Do("touch 0.9 0.3", "move 0.95 0.3", "release", "wait 3");
		Assert.True(Camera.main.transform.position.y > 2);
		string best = TextOf("tInfoBest");
		// During this first run the best line tracks the current distance text.
		Assert.Equal("Best: " + TextOf("tInfo"), best);
		// Polls for up to 90 s for the run to end. tInfoBest goes null once the game screen hides,
		// so `?? best` keeps the last value seen.
		for (int i = 0; i < 90 && !Shown("Location"); i++)
		{
			best = TextOf("tInfoBest") ?? best;
			Do("wait 1");
		}
		Assert.True(Shown("Location"));
		Assert.Equal(best, TextOf("tLocBest"));
		Assert.NotEqual("Best: 0 m", best);
		// The launch's first interstitial was discarded before the run. None follows the end of
		// this run, and the next PlayGame prints one.
		Assert.DoesNotContain("ad shown", Printed());
		Do("click PlayGame", "wait 1");
		Assert.Contains("ad shown interstitial", Printed());
		NoErrors();
	}

	[Fact]
	public void CircleFollowsFingerInsideScreenAndEndsTutorialWait()
	{
		// Six seconds in, the tutorial is waiting for the finger.
		Do("wait 4", "click Play", "wait 1", "click PlayGame", "wait 6");
		float y = pHead.HEAD.transform.position.y;
		// The circle follows the finger's offset and not its point. A move of +0.2, −0.1 from the
		// centre puts the circle near viewport 0.85, 0.6.
		Do("touch 0.5 0.5", "move 0.7 0.4");
		Vector3 v = Camera.main.WorldToViewportPoint(pCircle.CIRCLE.transform.position);
		Assert.InRange(v.x, 0.8f, 0.9f);
		Assert.InRange(v.y, 0.55f, 0.65f);
		// A finger far off screen leaves the circle clamped at the bottom-right corner, viewport
		// (1, 0).
		Do("move 1.5 -0.5");
		v = Camera.main.WorldToViewportPoint(pCircle.CIRCLE.transform.position);
		Assert.Equal(1, v.x, 0.01f);
		Assert.Equal(0, v.y, 0.01f);
		Do("release", "wait 2");
		Assert.True(pHead.HEAD.transform.position.y > y + 2);
		// Levels then Level starts a new run, and the circle must be back at world (0, 4).
		Do("click Levels", "click Level");   // a new run: the circle at its start place in the scene
		Assert.Equal(0, pCircle.CIRCLE.transform.position.x, 0.01f);
		Assert.Equal(4, pCircle.CIRCLE.transform.position.y, 0.01f);
		NoErrors();
	}

	[Fact]
	public void ObstaclesDropAndLeaveAndMeshMaskIsBuilt()
	{
		// Three runs count as the tutorial runs already done, so no tutorial group plays.
		PlayerPrefs.SetInt("runNumTotal", 3);   // tutorial runs done
		PlayerPrefs.Save();
		Restart();
		Do("debug g03/g03_01", "wait 0.1");
		// The mask is the fourth child of the last root the debug load added.
		Transform mask = Scene.roots[Scene.roots.Count - 1].transform.GetChild(3);
		Assert.Equal("pMeshMask", mask.name);
		// Five points give 5 − 2 = 3 triangles, so 9 indices, using every point.
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, mask.GetComponent<MeshFilter>().sharedMesh.triangles.Distinct().OrderBy(i => i));
		Assert.Equal(9, mask.GetComponent<MeshFilter>().sharedMesh.triangles.Length);
		LineRenderer line = mask.GetChild(0).GetComponent<LineRenderer>();
		Vector2[] points = mask.GetComponent<PolygonCollider2D>().points;
		// The outline has one more position than the five collider points. The i % 5 wrap makes
		// the sixth position repeat the first, closing the loop in world space (mask position plus
		// point).
		Assert.Equal(6, line.positionCount);
		for (int i = 0; i < 6; i++)
		{
			Assert.Equal(mask.position.x + points[i % 5].x, line.GetPosition(i).x, 0.001f);
			Assert.Equal(mask.position.y + points[i % 5].y, line.GetPosition(i).y, 0.001f);
		}
		// a thorn of a cactus hung on a rope leaves on what it meets, a plain collider or trigger too
		pCactusA hung = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/gCA")).GetComponentInChildren<pCactusA>();
		// A solid wall at x 3 and a trigger wall at x −3. Each thorn placed on a wall must be
		// destroyed within 0.1 s; the cast to bool is false for a destroyed object. Each wall is
		// removed at the end of its pass.
		foreach (bool trigger in new[] { false, true })
		{
			GameObject wall = new GameObject("Wall");
			wall.transform.position = new Vector3(trigger ? -3 : 3, 3, 0);
			wall.AddComponent<BoxCollider2D>().isTrigger = trigger;
			pThorn thorn = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/pThorn")).GetComponent<pThorn>();
			thorn.cactusA = hung;
			thorn.transform.position = wall.transform.position;
			Do("wait 0.1");
			Assert.False(thorn, "trigger " + trigger);
			UnityEngine.Object.Destroy(wall);
		}
		// A new debug group and a normal run with GodMode so the run lasts; 9 s later the stone
		// must be on screen.
		Do("debug g01/g01_01", "wait 4", "click Play", "wait 1", "click PlayGame", "wait 1", "click GodMode", "wait 9");
		Assert.Equal("g01_01 (1)", TextOf("tInfoDebug"));
		pItem stone = Scene.roots.First(r => r.name == "MAIN").GetComponentsInChildren<pItem>().First(it => it.name.StartsWith("pStone01"));
		float y = stone.transform.position.y;
		Do("wait 1");
		// The stone falls more than one unit in a second and is gone after five more.
		Assert.True(stone.transform.position.y < y - 1);
		Do("wait 5");
		Assert.False(stone);
		NoErrors();
	}
}
