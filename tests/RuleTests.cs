// The rules that the features rest on, related cases grouped.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// These tests set the game's static fields directly or call its methods, then check one rule at a
/// time across its boundary cases.
/// </summary>
public class RuleTests : GameTest
{
	[Fact]
	public void Maze_ReachesEveryCell_HasOneExit_IsCentred_AndGrowsByTurns()
	{
		NewGame(1);
		Play("click TapToContinue");
		(int, int)[] sizes = { (2, 2), (3, 2), (3, 3), (4, 3), (4, 4) };
		foreach ((int gx, int gy) in sizes)
		{
			Assert.Equal((gx, gy), (scr__GameMaster.gx_num, scr__GameMaster.gy_num));
			// A grid of gx cells spans 2·gx − 1 tiles, with walls between the cells; the border
			// ring sits at indexes −1 and tx. For example, 2 by 2 gives tx = ty = 3, inner tiles 0
			// to 2, and border tiles at −1 and 3.
			int tx = gx * 2 - 1, ty = gy * 2 - 1;
			HashSet<(int, int)> walls = new HashSet<(int, int)>();
			foreach (GameObject tile in GameObject.FindGameObjectsWithTag("Maze")) walls.Add(Index(tile, tx, ty));
			Assert.Contains((-1, -1), walls);
			Assert.Contains((tx, ty), walls);

			List<(int, int)> exits = new List<(int, int)>();
			// Every gap in the border ring counts as an exit. There must be exactly one, the
			// finish line must sit next to it, and it must lie outside the ring.
			for (int i = -1; i <= tx; i++)
				for (int j = -1; j <= ty; j++)
					if ((i == -1 || j == -1 || i == tx || j == ty) && !walls.Contains((i, j))) exits.Add((i, j));
			Assert.Single(exits);
			(int fx, int fy) = Index(scr__GameMaster.finishLine, tx, ty);
			Assert.Equal(1, Math.Abs(fx - exits[0].Item1) + Math.Abs(fy - exits[0].Item2));
			Assert.True(fx < -1 || fy < -1 || fx > tx || fy > ty);

			HashSet<(int, int)> reached = new HashSet<(int, int)>();
			Stack<(int, int)> open = new Stack<(int, int)>();
			// A flood fill from the spawner over non-wall inner tiles must reach every cell, and
			// the cells are the tiles with even indexes on both axes.
			open.Push(Index(scr__GameMaster.playerSpawner, tx, ty));
			while (open.Count > 0)
			{
				(int x, int y) = open.Pop();
				if (x < 0 || y < 0 || x >= tx || y >= ty || walls.Contains((x, y)) || !reached.Add((x, y))) continue;
				open.Push((x + 1, y)); open.Push((x - 1, y)); open.Push((x, y + 1)); open.Push((x, y - 1));
			}
			for (int x = 0; x < tx; x += 2)
				for (int y = 0; y < ty; y += 2) Assert.Contains((x, y), reached);
			// Z plus a short wait moves on to the next level, whose grid is the next size in the
			// list.
			Play("key Z", "wait 0.2");
		}
	}

	/// <summary>Tile index from the world position of a maze centred on (0, 0).</summary>
	static (int, int) Index(GameObject go, int tx, int ty)
	{
		Vector3 p = go.transform.position;
		// Tiles sit 5.5 apart around the origin. For example, with tx = 3, x = −5.5 rounds to −1,
		// and adding 3 / 2 = 1 gives index 0.
		return ((int)Math.Round(p.x / 5.5f) + tx / 2, (int)Math.Round(p.y / 5.5f) + ty / 2);
	}

	[Fact]
	public void Tiles_TakeAllFourTurns()
	{
		NewGame(3);
		Play("wait 0.02");
		HashSet<(int, int)> turns = new HashSet<(int, int)>();
		foreach (GameObject tile in GameObject.FindGameObjectsWithTag("Maze"))
			turns.Add(((int)Math.Round(tile.transform.up.x), (int)Math.Round(tile.transform.up.y)));
		Assert.Equal(4, turns.Count);
	}

	[Theory]
	[InlineData(1, 2.07f)]
	[InlineData(2, 2.75f)]
	[InlineData(3, 1.3f)]
	public void BonusTime_ByMazeType(int type, float bonus)
	{
		scr__GameMaster.mazeType = type;
		scr__GameMaster.timeLeft = 5;
		scr__GameMaster.roomVisited = 10;
		scr__GameMaster.getBonusTime();
		// With 10 rooms visited, type 1 adds 2.07 s, type 2 adds 2.75 s and type 3 adds 1.3 s. The
		// bonus is also stored for display, and the room count is reset to 0.
		Assert.Equal(5 + bonus, scr__GameMaster.timeLeft, 4);
		Assert.Equal(bonus, scr__GameMaster.bonusTime_Display, 4);
		Assert.Equal(0, scr__GameMaster.roomVisited);
	}

	[Theory]
	[InlineData(1, 1.40f, 5, "ac_perfect")]
	[InlineData(1, 1.30f, 4, "ac_excellent")]
	[InlineData(1, 1.20f, 3, "ac_notBad")]
	[InlineData(1, 1.10f, 2, "ac_youCouldHaveDoneBetter")]
	[InlineData(1, 1.09f, 1, "ac_areYouEvenTrying")]
	[InlineData(2, 1.60f, 5, "ac_perfect")]
	[InlineData(2, 1.45f, 4, "ac_excellent")]
	[InlineData(2, 1.30f, 3, "ac_notBad")]
	[InlineData(2, 1.15f, 2, "ac_youCouldHaveDoneBetter")]
	[InlineData(2, 1.14f, 1, "ac_areYouEvenTrying")]
	[InlineData(3, 1.34f, 5, "ac_perfect")]
	[InlineData(3, 1.255f, 4, "ac_excellent")]
	[InlineData(3, 1.17f, 3, "ac_notBad")]
	[InlineData(3, 1.085f, 2, "ac_youCouldHaveDoneBetter")]
	[InlineData(3, 1.08f, 1, "ac_areYouEvenTrying")]
	public void PerformanceStars_ByMazeType_AtTheirThresholds(int type, float ratio, int stars, string announcer)
	{
		scr__GameMaster.mazeType = type;
		scr__GameMaster.bonusTime_Performance = ratio;
		scr__GameMaster.usedTime = 1;
		// With usedTime set to 1, the ratio is the bonus value itself. The stars step from 1.1 by
		// 0.1 for type 1, from 1.15 by 0.15 for type 2, and from 1.085 by 0.085 for type 3;
		// anything below the lowest step gives one star. The private method is reached through
		// reflection and must reset usedTime.
		typeof(scr__GameMaster).GetMethod("getPlayerLevelPerformance", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gm, null);
		GameObject[] shown = gm.performanceStarsPrefab.GetComponent<scr_PerformanceStars>().stars;
		Assert.Equal(stars, Array.FindAll(shown, s => s.activeSelf).Length);
		Assert.Contains("sound " + announcer, Host.Output);
		Assert.Equal(0, scr__GameMaster.usedTime);
	}

	[Theory]
	[InlineData(1, 0, 4)]
	[InlineData(2, 0, 6)]
	[InlineData(3, 2, 69)]
	public void OrbsRequired_GrowWithLevelAndChances(float level, int chances, float required)
	{
		NewGame(1);
		scr__GameMaster.mazeLevel = level;
		scr__GameMaster.chanceUsed_orbs = chances;
		// Level and chances are set before the frame that builds the maze, so that build uses
		// them: level 1 needs 4 orbs, level 2 needs 6, and level 3 with two chances used needs 69.
		Play("wait 0.02");
		Assert.Equal(required, scr__GameMaster.requiredOrbs);
	}

	[Fact]
	public void Countdown_SpeaksARisingCount_AndStartsOverAboveTen()
	{
		NewGame(2);
		Play("click TapToContinue");
		scr__GameMaster.timeLeft = 3.5f;
		// The spoken count rounds up, so 3.5 s says 4, and the same second is not spoken twice. A
		// higher count such as 5 is still spoken, and a time above 10 stays silent and clears the
		// last count, so 4.5 s says 5 again.
		Assert.Contains("sound ac_CountDown 4", Play("wait 0.02"));
		Assert.DoesNotContain("ac_CountDown", Play("wait 0.02"));
		scr__GameMaster.timeLeft = 5;
		Assert.Contains("sound ac_CountDown 5", Play("wait 0.02"));
		scr__GameMaster.timeLeft = 12;
		Assert.DoesNotContain("ac_CountDown", Play("wait 0.02"));
		scr__GameMaster.timeLeft = 4.5f;
		Assert.Contains("sound ac_CountDown 5", Play("wait 0.02"));
	}

	[Fact]
	public void Tracker_CountsTwoExitsAtMost_AndNoneWithinItsCoolDown()
	{
		NewGame(1);
		Play("click TapToContinue");
		Vector3 home = Player.transform.position;
		// The tracker at the spawn point is the one the player leaves.
		GameObject tracker = Array.Find(GameObject.FindGameObjectsWithTag("Tracker"), t => t.transform.position.x == home.x && t.transform.position.y == home.y);
		Vector3 away = home + new Vector3(100, 100, 0);

		Player.transform.position = away;
		Play("wait 0.02");
		// The first exit counts a room and turns the tracker green. Coming back and leaving at
		// once falls inside its cool-down and adds nothing.
		Assert.Equal(1, scr__GameMaster.roomVisited);
		Assert.Equal(new Color(0, 1, 0, 1), tracker.GetComponent<SpriteRenderer>().color);
		Player.transform.position = home;
		Play("wait 0.02");
		Player.transform.position = away;
		Play("wait 0.02");
		Assert.Equal(1, scr__GameMaster.roomVisited);
		for (int visit = 0; visit < 2; visit++)
		{
			Play("wait 0.2");
			Player.transform.position = home;
			Play("wait 0.02");
			Player.transform.position = away;
			Play("wait 0.02");
		}
		// Across the two later exits, each made after 0.2 s, only one more is counted, since a
		// tracker counts two at most; it then turns red.
		Assert.Equal(2, scr__GameMaster.roomVisited);
		Assert.Equal(new Color(1, 0, 0, 1), tracker.GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void VideoChances_FailedAdsShowTheFailure_SkippedAdsReward_AndThreeAtMost()
	{
		TimeOut(1);
		// "ad failed" makes the next ad fail: the failure message shows, the offer stays, and no
		// chance is used. A skipped ad still gives the reward.
		Play("ad failed", "click AcceptChance video");
		Assert.Equal("Sorry, The Video is Failed to Load.\nPlease Check Your Internet Connection", gm.GUI_MessageRewardFailed.GetComponent<Text>().text);
		Assert.True(gm.GUI_SaveOrNotOption.activeSelf);
		Assert.Equal(0, scr__GameMaster.chanceUsed_video);
		Play("ad skipped", "click AcceptChance video");
		Assert.Equal(1, scr__GameMaster.chanceUsed_video);
		Assert.True(gm.GUI_TapToContinue.activeSelf);

		scr__GameMaster.chanceUsed_video = 3;
		Play("click TapToContinue", "wait 2", "ad finished");
		// With three video chances already used, no ad is even shown and the offer stays.
		Assert.DoesNotContain("Advertisement.Show", Play("click AcceptChance video"));
		Assert.True(gm.GUI_SaveOrNotOption.activeSelf);
		Assert.Equal(3, scr__GameMaster.chanceUsed_video);
	}

	[Fact]
	public void Ad_HoldsGameTimeUntilItIsOver()
	{
		Advertisement.isShowing = true;
		Play("click FreeOrbs", "wait 0.1");
		// While an ad is showing, time is held at zero; it returns to 1 on the frame after the ad
		// ends.
		Assert.Equal(0, Time.timeScale);
		Advertisement.isShowing = false;
		Play("wait 0.02");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void FreeOrbs_AreCappedAtLevelTwenty_AndAFailedAdPaysNothing()
	{
		scr__GameMaster.mazeLevel = 25;
		Play("click FreeOrbs");
		Assert.InRange(scr__GameMaster.OrbCollected, 19 * 5, 19 * 7);
		Assert.Equal(0, scr__GameMaster.OrbCollected % 19);

		Launch(7, null);
		scr__GameMaster.mazeLevel = 5;
		Play("ad failed", "click FreeOrbs");
		Assert.Equal(0, scr__GameMaster.OrbCollected);
		Assert.Equal("Please Check Your Internet Connection", gm.GUI_MessageFreeOrbsFailed.GetComponent<Text>().text);
		Assert.True(gm.GUI_Button_FreeOrbs.GetComponent<Button>().interactable);
	}

	[Fact]
	public void Escape_FromTheMazeSelectionAndFromGameOver_GoesToTheMenu()
	{
		Play("click PlayGame", "key Escape");
		Assert.True(gm.GUI_Menu.activeSelf);
		Assert.False(gm.GUI_MazeSelection.activeSelf);
		// Escape from the maze selection returns to the menu with its buttons usable again.
		Assert.True(gm.GUI_Button_Statistic.GetComponent<Button>().interactable);

		TimeOut(1);
		// After a time-out, the first Escape goes from the offer to game over, and the second goes
		// to the menu without quitting.
		Play("key Escape");
		Assert.True(gm.GUI_GameOver.activeSelf);
		Play("key Escape");
		Assert.True(gm.GUI_Menu.activeSelf);
		Assert.False(gm.GUI_GameOver.activeSelf || gm.fireWorkPrefab.activeSelf);
		Assert.False(Host.Quitting);
	}
}
