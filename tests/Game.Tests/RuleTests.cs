/*
 * Checks rules below the screens by calling game methods directly, private ones through PlayTest's
 * reflection helpers Call and Field. The generator plays its tutorial order, then alternates
 * numbered g00_01 separators with groups of a fixed difficulty cycle, and a continue reinserts the
 * lost group. It also covers bee waves, balloon bursts, the screen that follows a loss, when items
 * leave the view, and the triangulator the mesh masks use.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules the game rests on: the generator, waves, losing, items, masks.
public class RuleTests : PlayTest
{
	[Fact]
	public void GeneratorPlaysTutorialsCycleLevelsAndContinue()
	{
		Do("wait 4");
		pGen gen = pGen.GEN;
		// Each of the first three runs plays the tutorial order: g00_02, then g00_01, then g00_03.
		for (int run = 1; run <= 3; run++)
		{
			pGame.GAME.startGame();
			Do("wait 4.5");
			Assert.Equal("g00_02(Clone)", gen.currentGroup.name);
			Assert.Equal("g00_01", gen.nextGroup.name);
			Assert.Equal("g00_03", ((pGroup)Call(gen, "getNextGroup")).name);
		}
		// The fourth run has no group 0.1 s in, so the generator is started by hand.
		pGame.GAME.startGame();
		Do("wait 0.1");
		Assert.Null(gen.currentGroup);
		Call(gen, "startGen");
		Assert.Equal("g00_01", gen.nextGroup.name);
		// The expected difficulty for each odd generation, in order.
		int[] cycle = { 1, 2, 1, 3, 1, 2, 3, 2, 3, 1, 2, 3, 2, 3 };
		int lastType = -1;
		for (int i = 0; i < 2 * cycle.Length; i++)
		{
			Call(gen, "gen");
			pGroup g = gen.currentGroup;
			// Even generations are separators whose text counts 1, 2, 3 and on.
			if (i % 2 == 0)
			{
				Assert.Equal("g00_01(Clone)", g.name);
				Assert.Equal((i / 2 + 1).ToString(), g.GetComponentInChildren<Text>().text);
			}
			else
			{
				// The group type is the digit at index 2 of a name such as g03_01.
				int type = g.name[2] - '0';
				List<string> last = (List<string>)Field(gen, "lLastGroups");
				Assert.Equal(cycle[i / 2], g.difficulty);
				Assert.NotEqual(lastType, type);
				// lLastGroups records "g03/g03_01"-style paths without duplicates.
				Assert.Contains(g.name.Substring(0, 3) + "/" + g.name.Replace("(Clone)", ""), last);
				Assert.Equal(last.Count, last.Distinct().Count());
				lastType = type;
			}
			// Each group is destroyed so the next gen starts fresh.
			g.destroy();
		}
		pGroup lost = gen.continueGroup;
		Assert.Equal(lost.name, gen.currentGroup.name.Replace("(Clone)", ""));
		pGame.GAME.bContinue_dim();
		Do("wait 5");
		Assert.Equal("g00_01(Clone)", gen.currentGroup.name);
		// The continue's separator repeats the last count, 14, and the lost group comes next.
		Assert.Equal(cycle.Length.ToString(), gen.currentGroup.GetComponentInChildren<Text>().text);
		Assert.Same(lost, gen.nextGroup);
		Assert.False(pGame.GAME.isContinue);
		NoErrors();
	}

	[Fact]
	public void BeeWavesGrowThenRestartCapped()
	{
		Do("wait 0.1");
		Object.Instantiate(Resources.Load<GameObject>("g11/g11_01")).transform.SetParent(pGen.GEN.itemsParent.transform);
		Do("wait 0.1");
		pGroupBee bees = pGroupBee.GB;
		// The waves climb to 10, then restart at 2, 4, 6 and 6 again, with each restart capped at
		// 10.
		int[] waves = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 2, 4, 6, 8, 10, 4, 6, 8, 10, 6, 8, 10, 6, 8 };
		// genCount, simultaneouslyCount, beeMin and beeMax, compared in that order for waves 1, 4
		// and 10, including their repeats.
		Dictionary<int, int[]> counts = new Dictionary<int, int[]> { { 1, new[] { 4, 1, 1, 3 } }, { 4, new[] { 5, 2, 2, 5 } }, { 10, new[] { 5, 3, 3, 7 } } };
		for (int i = 0; i < waves.Length; i++)
		{
			if (i > 0) Call(bees, "startWave");
			Assert.Equal(waves[i], bees.waveNum);
			Assert.Equal("Wave " + waves[i], pGen.GEN.tInfoDebug.text);
			if (counts.ContainsKey(bees.waveNum))
				Assert.Equal(counts[bees.waveNum], new[] { "genCount", "simultaneouslyCount", "beeMin", "beeMax" }.Select(f => (int)Field(bees, f)));
		}
		NoErrors();
	}

	[Fact]
	public void HeadLiftsOnOneBalloonAndFallsOnNone()
	{
		Do("wait 4", "click Play", "wait 1", "click PlayGame", "wait 1");
		pHead head = pHead.HEAD;
		pBalloon right = head.bR;
		float g = right.startG;
		Printed();
		Call(head.bL, "burst");
		// One burst multiplies the remaining balloon's startG by 1.95 and applies it as its
		// gravityScale, and the head targets that balloon.
		Assert.Equal(g * 1.95f, right.startG, 4);
		Assert.Equal(right.startG, right.GetComponent<Rigidbody2D>().gravityScale);
		Assert.Same(right, head.getTarget());
		Call(right, "burst");
		Assert.Same(head, head.getTarget());
		// With no balloons left the game screen stays 1.9 s, and the location shows a second
		// later.
		Do("wait 1.9");
		Assert.True(Shown("Game"));
		Do("wait 1");
		Assert.True(Shown("Location"));
		Assert.False(Shown("Game"));
		Assert.Contains("play mHeroFall", Printed());
		NoErrors();
	}

	[Fact]
	public void LostGameOffersRateContinueOrLocation()
	{
		// launch 1: runs 1-3 play the tutorial; launch 2: no current group yet at 1 s, rate on the third run
		string[][] launches = { new[] { "Location", "Continue", "Location" }, new[] { "Location", "Location", "Rate" } };
		foreach (string[] launch in launches)
		{
			if (launch != launches[0]) Restart();
			Do("wait 4", "click Play", "wait 1");
			foreach (string screen in launch)
			{
				Do("click PlayGame", "wait 1");
				// lostGame forces the loss without waiting for the run.
				pGame.GAME.lostGame();
				Do("wait 1");
				Assert.True(Shown(screen), screen);
				// Rate keeps the game visible beneath it; the other screens replace it.
				Assert.Equal(screen == "Rate", Shown("Game"));
				if (screen != "Location") Do("wait 2", "click NoThanks", "wait 1");
			}
		}
		NoErrors();
	}

	[Fact]
	public void ItemsLeaveWhenOutOfView()
	{
		Do("wait 0.1");
		GameObject stone = Resources.Load<GameObject>("Items/pStone01_2");
		// Places a stone at a viewport point, flat at z 0.
		pItem Put(float x, float y, bool canLeave)
		{
			pItem p = Object.Instantiate(stone).GetComponent<pItem>();
			p.canLeaveScreen = canLeave;
			Vector3 w = Camera.main.ViewportToWorldPoint(new Vector3(x, y, 0));
			p.transform.position = new Vector3(w.x, w.y, 0);
			return p;
		}
		// rows: viewport x, y, (seen: canLeaveScreen,) kept
		float[,] unseen = { { 0.5f, -0.4f, 1 }, { 0.5f, -0.5f, 0 }, { -0.7f, 0.5f, 1 }, { -0.8f, 0.5f, 0 }, { 1.7f, 0.5f, 1 }, { 1.8f, 0.5f, 0 }, { 0.5f, 3, 1 } };
		for (int i = 0; i < unseen.GetLength(0); i++)
		{
			pItem p = Put(unseen[i, 0], unseen[i, 1], false);
			Do("wait 0.02");
			Assert.True((bool)p == (unseen[i, 2] == 1), "unseen " + unseen[i, 0] + " " + unseen[i, 1]);
		}
		float[,] seen = { { 0.5f, 1.1f, 0, 0 }, { 0.5f, -0.2f, 1, 1 }, { 0.5f, -0.3f, 1, 0 }, { 0.5f, 1.4f, 1, 1 }, { 0.5f, 1.6f, 1, 0 },
			{ -0.7f, 0.5f, 1, 1 }, { -0.8f, 0.5f, 1, 0 }, { 1.7f, 0.5f, 1, 1 }, { 1.8f, 0.5f, 1, 0 } };
		for (int i = 0; i < seen.GetLength(0); i++)
		{
			// The stone first shows at the centre so it counts as seen before it is moved.
			pItem p = Put(0.5f, 0.5f, seen[i, 2] == 1);
			Do("wait 0.02");
			Vector3 w = Camera.main.ViewportToWorldPoint(new Vector3(seen[i, 0], seen[i, 1], 0));
			p.transform.position = new Vector3(w.x, w.y, 0);
			Do("wait 0.02");
			// A seen item with canLeaveScreen false is gone even at 1.1. Otherwise 0.2 below and
			// 1.4 above are kept, while 0.3 below and 1.6 above are gone.
			Assert.True((bool)p == (seen[i, 3] == 1), "seen " + seen[i, 0] + " " + seen[i, 1]);
		}
		NoErrors();
	}

	[Fact]
	public void TriangulatorCoversPolygonsOfEitherWinding()
	{
		Vector2[] square = { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2) };
		Vector2[] ell = { new Vector2(0, 0), new Vector2(3, 0), new Vector2(3, 1), new Vector2(1, 1), new Vector2(1, 3), new Vector2(0, 3) };
		foreach ((Vector2[] poly, float area) in new[] { (square, 4f), (ell, 5f) })
			foreach (Vector2[] p in new[] { poly, poly.Reverse().ToArray() })
			{
				int[] t = new Triangulator(p).Triangulate();
				// n points give n − 2 triangles.
				Assert.Equal(3 * (p.Length - 2), t.Length);
				Assert.Equal(Enumerable.Range(0, p.Length), t.Distinct().OrderBy(i => i));
				float sum = 0;
				for (int i = 0; i < t.Length; i += 3)
				{
					Vector2 a = p[t[i + 1]] - p[t[i]], b = p[t[i + 2]] - p[t[i]];
					float signed = (a.x * b.y - a.y * b.x) / 2;
					// Both input windings must come out clockwise.
					Assert.True(signed < 0, "clockwise, facing the camera");
					sum -= signed;
				}
				// The triangle areas must sum to the polygon's area: 4 for the square and 5 for
				// the ell.
				Assert.Equal(area, sum, 4);
			}
	}
}
