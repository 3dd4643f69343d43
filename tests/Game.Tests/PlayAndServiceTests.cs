/*
 * Plays longer scenarios and the services around them: the hero's face, losing and continuing, the
 * rate prompt, the Peru mode, the shop, the level selector, debug groups, leaderboards, ads and
 * clouds. Small helpers poll game time in 0.1 s steps, play a run hands-off until a given screen
 * shows, and turn a target's viewport offset into the finger move that carries the circle onto it.
 * Most tests store runNumTotal 3 first so that runs skip the tutorial. Captured output is read as
 * lines and cleared on each read.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The face, losing, continue, rate, Peru, shop, selector, debug group, leaderboards, ads, clouds;
// played with the commands, the finger and game time.
public class PlayAndServiceTests : PlayTest
{
	// Waits in steps of 0.1 s until done, at most that long; true when done.
	static bool Until(Func<bool> done, float seconds)
	{
		// The limit is seconds × 10 steps, for example 900 waits for 90 s. The final done() call
		// also counts a condition met on the last wait.
		for (int i = 0; i < seconds * 10 && !done(); i++) Do("wait 0.1");
		return done();
	}

	// A run from the location with no finger, until that screen shows.
	static void RunUntil(string screen)
	{
		Do("click PlayGame", "wait 1");
		// The screen name serves as the failure message.
		Assert.True(Until(() => Shown(screen), 90), screen);
	}

	// The finger drags the circle onto that object (the circle goes 1.75 times the finger's way).
	static void Drag(Transform to)
	{
		Do("touch 0.5 0.5");
		Vector3 c = Camera.main.WorldToViewportPoint(pCircle.CIRCLE.transform.position), t = Camera.main.WorldToViewportPoint(to.position);
		// Invariant formatting keeps '.' as the decimal mark in any culture. Dividing by 1.75
		// turns the circle's needed offset into the finger's: a target 0.35 right of the circle
		// gives a move to 0.5 + 0.2 = 0.7.
		Do(FormattableString.Invariant($"move {0.5f + (t.x - c.x) / 1.75f} {0.5f + (t.y - c.y) / 1.75f}"), "release");
	}

	// The lines printed since the last call.
	string[] Heard()
	{
		// RemoveEmptyEntries drops the empty piece after the final line ending.
		return Printed().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
	}

	static string SpriteOf(GameObject g)
	{
		return g.GetComponent<SpriteRenderer>().sprite.name;
	}

	// The skin a part of the hero shows: the frame its animator stopped at.
	static int SkinOf(Component part)
	{
		// Field searches base types as well, so a frame number declared on a base class is still
		// found.
		return (int)Field(part, "lastFrameNum");
	}

	[Fact]
	public void HeroFaceBlinksLooksAroundIsGloomyWhenTouchedAndGladNearAMarker()
	{
		PlayerPrefs.SetInt("runNumTotal", 3);
		Do("wait 4", "click Play", "wait 1", "click PlayGame", "wait 1", "click GodMode", "wait 2");
		pFace face = pHead.HEAD.face;
		// After a blink the eye animator's speed is one of these two values.
		Assert.Contains(face.eyes.GetComponent<Animator>().speed, new[] { 0.85f, 1.25f });   // blinked
		// The pupil must have left (−0.12, 0.1), showing it looked around.
		Assert.True((face.pupil1.transform.localPosition - new Vector3(-0.12f, 0.1f, 0)).magnitude > 1e-4f);
		Printed();
		// Dragging the circle onto the head counts as touching the hero: the gloomy sound plays
		// and the eyes are hidden.
		Drag(pHead.HEAD.transform);
		Assert.Contains("play mHeroGloomy", Heard());
		Assert.False(face.eyes.gameObject.activeSelf);
		string heard = "";
		// Printed clears the capture on every poll, so the output is gathered across polls;
		// otherwise a line printed in an earlier poll would be lost.
		Assert.True(Until(() => (heard += Printed()).Contains("play mHeroGlad"), 30));
		NoErrors();
	}

	[Fact]
	public void GodModeKeepsTheBalloonsThenHitsBurstThemTheHeroFallsAndTheRunEnds()
	{
		PlayerPrefs.SetInt("runNumTotal", 3);
		// Twenty seconds in GodMode: no burst, and both balloons are kept.
		Do("wait 4", "click Play", "wait 1", "click PlayGame", "wait 1", "click GodMode", "wait 20");
		Assert.DoesNotContain("play mBurst", Heard());
		Assert.Equal(2, pHead.HEAD.balloonsCount);
		// With GodMode off, hits must burst the balloons before the fall.
		Do("click GodMode");
		Assert.True(Until(() => Shown("Location"), 60));
		string[] heard = Heard();
		int burst = Array.IndexOf(heard, "play mBurst");
		// The joined lines serve as the failure message.
		Assert.True(burst >= 0 && burst < Array.IndexOf(heard, "play mHeroFall"), string.Join(", ", heard));
		Assert.Equal(0, pHead.HEAD.balloonsCount);
		NoErrors();
	}

	[Fact]
	public void ContinueCountsDownToTheLocationNoThanksLeavesAndTheVideoResumesTheRunAtItsDistance()
	{
		// With the tutorial skipped, the lost runs alternate: Location first, then Continue.
		PlayerPrefs.SetInt("runNumTotal", 3);
		Do("wait 4", "click Play", "wait 1");
		RunUntil("Location");
		RunUntil("Continue");
		Assert.Equal("10", TextOf("tTimer"));
		Do("wait 2.5");
		// The countdown reads as remaining seconds rounded up: 10 − 2.5 = 7.5 shows 8, and 0.5
		// left shows 1.
		Assert.Equal("8", TextOf("tTimer"));
		Do("wait 7");
		Assert.Equal("1", TextOf("tTimer"));
		Do("wait 1");
		// When the countdown runs out the location opens without a Continue click.
		Assert.True(Shown("Location") && !Shown("Continue"));
		RunUntil("Location");
		RunUntil("Continue");
		Printed();
		Do("wait 2.5", "click NoThanks", "wait 1");
		Assert.True(Shown("Location"));
		Assert.Contains("play mClick01", Heard());
		RunUntil("Location");
		RunUntil("Continue");
		// Recorded before the video, so the resumed run's distance can be compared against it.
		int distance = (int)pHead.HEAD.distance;
		Do("click Continue", "wait 1");
		Assert.Contains("ad shown rewarded video", Heard());
		Assert.True(Shown("Game") && !Shown("Continue"));
		// The first word of tInfo is the distance number.
		Assert.True(distance > 0 && int.Parse(TextOf("tInfo").Split(' ')[0]) >= distance, TextOf("tInfo"));
		NoErrors();
	}

	[Fact]
	public void RatePromptOnTheThirdRunOfALaterLaunchNoThanksComesLateRateNowOpensTheStore()
	{
		PlayerPrefs.SetInt("runNumTotal", 3);
		Do("wait 4");
		// The rate prompt is tested on launches 2 and 3, each time on the third run.
		for (int launch = 2; launch <= 3; launch++)
		{
			Restart();
			Do("wait 4", "click Play", "wait 1");
			RunUntil("Location");
			RunUntil("Location");
			RunUntil("Rate");
			Printed();
			// NoThanks clicked at once finds no button, which shows it appears only later. The
			// second try declines on launch 2 and rates on launch 3.
			Do("click NoThanks", "wait 1.5", launch == 2 ? "click NoThanks" : "click RateNow", "wait 1");
			string[] heard = Heard();
			Assert.Equal("no button NoThanks", heard[0]);
			// Only RateNow opens the store link.
			Assert.Equal(launch == 3, heard.Contains("open url market://details?id=com.renvivan.PRU"));
			Assert.True(Shown("Location") && !Shown("Rate"));
		}
		NoErrors();
	}

	[Fact]
	public void PeruFireCircleBurnsBeesOfGrowingWavesAndBurstsBalloons()
	{
		Do("wait 4", "click Play", "wait 1", "click Next", "wait 1", "click PlayGame", "wait 1", "click GodMode");
		// In Peru the circle shows its active child in place of its own sprite.
		Assert.True(pCircle.CIRCLE.transform.GetChild(0).gameObject.activeSelf);
		Assert.False(pCircle.CIRCLE.GetComponent<SpriteRenderer>().enabled);
		Assert.True(Until(() => TextOf("tInfoDebug") == "Wave 1", 10));
		pBee bee = null;
		// Waits for a bee whose collider is enabled, so the drag can hit it.
		Assert.True(Until(() => (bee = pGroupBee.GB.GetComponentsInChildren<pBee>().FirstOrDefault(b => b.GetComponent<Collider2D>().enabled)) != null, 10));
		Printed();
		Drag(bee.transform);
		Assert.Contains("play mFireDie", Heard());
		Assert.True(Until(() => TextOf("tInfoDebug") == "Wave 2", 60));
		Do("click GodMode");
		// The Unity bool test skips a balloon already burst.
		GameObject balloon = pHead.HEAD.balloonL ? pHead.HEAD.balloonL : pHead.HEAD.balloonR;   // a bee may burst one meanwhile
		Printed();
		Drag(balloon.transform);
		Assert.Contains("play mBurst", Heard());
		NoErrors();
	}

	[Fact]
	public void ShopTabsTitledOpenCellsSelectScrollBackAndTheSkinsDressTheHeroes()
	{
		// Reads every Text title in one shop row.
		string[] Titles(int row) => pShop.SHOP.lScrolls[row].GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
		// Every cell open: Select on each but the selected one, which has the selected frame.
		void Row(int row, int selected)
		{
			Transform cells = pShop.SHOP.lScrolls[row].transform;
			for (int i = 0; i < cells.childCount; i++)
			{
				pCell c = cells.GetChild(i).GetComponent<pCell>();
				Assert.Same(c.cellNum == selected ? c.frame1 : c.frame0, c.frame.GetComponent<SpriteRenderer>().sprite);
				Assert.Equal(c.cellNum != selected, c.selectButton.gameObject.activeSelf);
				Assert.False(c.adsShopButton.gameObject.activeSelf);
			}
			Assert.Equal(selected, pShop.SHOP.lSkinsSelected[row]);
		}
		void Dressed(pHero h)
		{
			Assert.Equal(2, h.skinNum);
			Assert.Equal(3, SkinOf(h.GetComponentInChildren<pHat>()));
			Assert.Equal(2, SkinOf(h.head.balloonR.GetComponent<pBalloon>()));
		}
		PlayerPrefs.SetInt("runNumTotal", 3);
		Do("wait 4", "click Play", "wait 1", "click Shop", "wait 1");
		Assert.True(Shown("Shop"));
		Assert.Equal(new[] { "Regular", "Rocker", "Soldier", "Sport", "Ninja", "Pirate", "Knight", "Sheikh", "Peace", "Adventurer" }, Titles(0));
		// All three rows start with cell 1 selected.
		for (int row = 0; row < 3; row++) Row(row, 1);
		Printed();
		// This fits cells numbered from 1. With cell 1 selected, the Select buttons start at cell
		// 2, so the first button picks 2 and, in the hats row, "Select 2" picks 3.
		Do("click Select");
		Row(0, 2);
		Assert.Contains("play mClick02", Heard());
		// Switching tab hides the row that was shown.
		Do("click Hats");
		Assert.False(pShop.SHOP.lScrolls[0].gameObject.activeSelf);
		Assert.Equal("Bunny", Titles(1)[1]);
		Do("click Select 2", "click Balloons", "click Select");
		Row(1, 3);
		Row(2, 2);
		// A leftward drag scrolls the balloons row left.
		Do("touch 0.5 0.5", "move 0.3 0.5", "release");
		Assert.True(pShop.SHOP.lScrolls[2].transform.localPosition.x < 0);
		Do("click ShopBack", "wait 1");
		Assert.False(Shown("Shop"));
		Do("click PlayGame", "wait 1");
		// Both the run's hero and the Continue screen's hero wear the chosen skins.
		Dressed(pHero.HERO);
		Assert.True(Until(() => Shown("Location"), 60));
		RunUntil("Continue");
		Dressed(pContinue.CONT.hero);
		NoErrors();
	}

	[Fact]
	public void LevelSelectorPausesListsEveryGroupAndAPickPlaysFromThatGroupOn()
	{
		Do("wait 4", "click Play", "wait 1", "click PlayGame", "wait 1", "click GodMode", "wait 1", "click Levels");
		// The selector pauses game time, so the distance text stays the same over a second.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("Selector"));
		string distance = TextOf("tInfo");
		Do("wait 1");
		Assert.Equal(distance, TextOf("tInfo"));
		// One icon per group, g01 to g05.
		Assert.Equal(new[] { "g01_01", "g02_01", "g03_01", "g04_01", "g05_01" }, pSelector.SEL.GetComponentsInChildren<pLevelIcon>().Select(i => i.tLabel.text));
		Do("click Level 3");   // 2 s into the first run: the new run is a tutorial too, the finger ends its wait early
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("Selector"));
		Do("wait 3", "touch 0.5 0.5", "move 0.55 0.5", "release");
		string shown = TextOf("tInfoDebug");
		Assert.Equal("g00_02 (1)", shown);
		// After the tutorial, g00_01 alternates with groups taken from the picked third one
		// onward. Each switch is allowed 15 s.
		foreach (string group in new[] { "g00_01 (1)", "g03_01 (3)", "g00_01 (1)", "g04_01 (1)", "g00_01 (1)", "g05_01 (2)" })
		{
			Assert.True(Until(() => TextOf("tInfoDebug") != shown, 15));
			shown = TextOf("tInfoDebug");
			Assert.Equal(group, shown);
			if (group == "g00_01 (1)") continue;
			Do("wait 7");   // a group plays its whole period (8 s or more) before the next
			Assert.Equal(group, TextOf("tInfoDebug"));
		}
		NoErrors();
	}

	[Fact]
	public void DebugGroupAtTheSceneRootIsPlayedInPlaceOfChosenOnes()
	{
		PlayerPrefs.SetInt("runNumTotal", 3);
		// The debug group is loaded before Play, and each group after a g00_01 separator must be
		// that one.
		Do("wait 4", "debug g02/g02_01", "click Play", "wait 1", "click PlayGame", "wait 1", "click GodMode");
		for (int i = 0; i < 2; i++)
		{
			Assert.True(Until(() => TextOf("tInfoDebug") == "g00_01 (1)", 15));
			Assert.True(Until(() => TextOf("tInfoDebug") != "g00_01 (1)", 15));
			Assert.Equal("g02_01 (2)", TextOf("tInfoDebug"));
		}
		NoErrors();
	}

	[Fact]
	public void LeaderboardsSignInRememberedShowAndGetTheScoreOfARun()
	{
		PlayerPrefs.SetInt("runNumTotal", 3);
		Do("wait 4", "click Play", "wait 1");
		Printed();
		Do("click Leaderboards");
		// Exactly these two lines: sign-in, then the click sound.
		Assert.Equal(new[] { "leaderboard signed in", "play mClick02" }, Heard());
		RunUntil("Location");
		string best = TextOf("tLocBest").Split(' ')[1];
		// The score a finished run reports equals the number in the location's best text.
		Assert.Contains("leaderboard score YOUR_LEADERBOARD_ID_1 " + best, Heard());
		Restart();
		Do("wait 4");
		// The next launch signs in by itself within 4 s.
		Assert.Contains("leaderboard signed in", Heard());
		NoErrors();
	}

	[Fact]
	public void AdsLoadRetryLogAndRemoveAdsStaysUnpaid()
	{
		try
		{
			// failRequests is static and shared by every test, so the finally block resets it even
			// when an assertion fails.
			GoogleMobileAds.Api.MobileAds.failRequests = true;
			Do("wait 4");
			Assert.Contains("ad failed interstitial", Heard());
			Assert.Contains("### Interstitial failed to load!!!", TextOf("tDebug"));
			Do("click Play", "wait 1", "click Back", "wait 1");   // the first Play asks again, and fails again
			Assert.Contains("ad failed interstitial", Heard());
			GoogleMobileAds.Api.MobileAds.failRequests = false;
			Do("wait 4.5");
			// Once requests succeed, the rewarded video loads within 4.5 s.
			Assert.Equal(new[] { "ad loaded rewarded video" }, Heard());   // the launch's own request, retried
			Do("wait 3.3");
			Assert.Empty(Heard());
			Do("wait 0.4");
			// The interstitial load appears between 7.8 and 8.2 s later.
			Assert.Equal(new[] { "ad loaded interstitial" }, Heard());   // one retry, 10 s after the last failure
			Assert.Contains("### Interstitial loaded!", TextOf("tDebug"));
			Do("click RemoveAds");
			Assert.Equal(new[] { "play mClick02" }, Heard());
			// RemoveAds only plays its click and leaves the stored flag at 0.
			Assert.Equal(0, PlayerPrefs.GetInt("removeAds"));
			Do("click Play");
			string[] heard = Heard();
			int closed = Array.IndexOf(heard, "ad closed interstitial");
			// The interstitial closes before the rewarded video is reloaded.
			Assert.True(closed >= 0 && closed < Array.IndexOf(heard, "ad loaded rewarded video"), string.Join(", ", heard));
			PlayerPrefs.SetInt("removeAds", 1);
			PlayerPrefs.Save();
			Restart();
			Do("wait 4", "click Play", "wait 1");
			heard = Heard();
			Assert.Contains("ad loaded rewarded video", heard);
			// With removeAds stored as 1, the new launch has no interstitial lines at all.
			Assert.DoesNotContain(heard, l => l.Contains("interstitial"));
			NoErrors();
		}
		finally
		{
			GoogleMobileAds.Api.MobileAds.failRequests = false;
		}
	}

	[Fact]
	public void CloudsDriftWrapAndStartARunWhereTheLastOneLeftThemAndModesChangeBackgrounds()
	{
		// Viewport positions of every cloud.
		Vector3[] Clouds() => pClouds.CLOUDS.GetComponentsInChildren<pCloud>().Select(c => Camera.main.WorldToViewportPoint(c.transform.position)).ToArray();
		PlayerPrefs.SetInt("runNumTotal", 3);
		Do("wait 4", "click Play", "wait 1");
		Do("click Next", "wait 1");
		// Each mode has its own location and game backgrounds.
		Assert.Equal("sLoc02", SpriteOf(pLocation.LOCATION.bg));
		Assert.Equal("sBg02", SpriteOf(pGame.GAME.bg));
		Do("click Prev", "wait 1", "click PlayGame", "wait 1", "click GodMode");
		Transform drifting = pClouds.CLOUDS.GetComponentInChildren<pCloudM>().transform;
		float x = Camera.main.WorldToViewportPoint(drifting.position).x;
		Do("wait 1");
		// The drifting cloud moves left.
		Assert.True(Camera.main.WorldToViewportPoint(drifting.position).x < x);
		Do("wait 14");
		Assert.True(Camera.main.transform.position.y > 15);
		// After the climb every cloud has come back within loose bounds of the view.
		Assert.True(Until(() => Clouds().All(v => Mathf.Abs(v.y - 0.5f) < 0.6f && Mathf.Abs(v.x - 0.5f) < 0.9f), 10));
		Vector3[] seen = null;
		Do("click GodMode");
		// Cloud positions are saved on every poll while the game shows, so seen holds the last
		// frames before the loss.
		Assert.True(Until(() => { if (Shown("Game")) seen = Clouds(); return Shown("Location"); }, 60));
		Do("wait 2", "click PlayGame");
		Assert.True(Until(() => Shown("Game"), 1));
		Vector3[] now = Clouds();
		// The next run starts with each cloud within 0.05 of where it was left.
		for (int i = 0; i < seen.Length; i++) Assert.True((now[i] - seen[i]).magnitude < 0.05f, i + ": " + now[i].y + " " + seen[i].y);   // a few frames apart
		NoErrors();
	}
}
