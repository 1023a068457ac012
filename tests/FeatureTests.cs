// One test for each thing the game offers a player, driven through the start's commands.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test begins from the launch that the GameTest constructor runs, with seed 7 and no prefs
/// file. Play sends each command through the start's runner and returns everything printed, so the
/// asserts can check both the game's static state and the printed sounds and texts.
/// </summary>
public class FeatureTests : GameTest
{
	[Fact]
	public void Launch_ShowsTheMainMenuOfThePlusVersion()
	{
		Assert.True(gm.GUI_Menu.activeSelf);
		Assert.False(gm.GUI_GameOver.activeSelf);
		Assert.False(gm.GUI_ControlPad.activeSelf);
		Assert.False(gm.GUI_Button_Menu.GetComponent<Button>().interactable);
		Assert.True(gm.GUI_Button_HexoMaze.GetComponent<Button>().interactable);
		Assert.True(gm.GUI_Button_TripoMaze.GetComponent<Button>().interactable);
		// No lock images and no unlock button show on this build, so all three maze types can be
		// picked from the start.
		Assert.False(gm.GUI_Image_Lock1.activeSelf || gm.GUI_Image_Lock2.activeSelf || gm.GUI_Button_Unlock.activeSelf);
	}

	[Fact]
	public void SideScreens_ShowTheirPanelAlone_AndGoBack()
	{
		GameObject[] panels = { gm.GUI_Statistic, gm.GUI_About, gm.GUI_Setting, gm.GUI_GooglePlay, gm.GUI_Unlock };
		string[] names = { "Statistic", "About", "Setting", "GooglePlay", "Unlock" };
		// Each side panel is opened in turn and must be the only one of the five that is shown.
		// Even indexes go back with "click Menu" and odd ones with "key Escape", so both ways back
		// are covered across the panels.
		for (int i = 0; i < names.Length; i++)
		{
			Play("click Show" + names[i]);
			Assert.False(gm.GUI_Menu.activeSelf);
			for (int j = 0; j < panels.Length; j++) Assert.Equal(i == j, panels[j].activeSelf);
			Play(i % 2 == 0 ? "click Menu" : "key Escape");
			Assert.True(gm.GUI_Menu.activeSelf);
			Assert.False(panels[i].activeSelf);
		}
		// Once back on the menu, Escape from the menu itself quits. The stub's Application.Quit
		// both prints its name and sets the host's quitting flag.
		Assert.Contains("Application.Quit", Play("key Escape"));
		Assert.True(Host.Quitting);
	}

	[Fact]
	public void Play_OpensTheMazeSelection_FromTheMenuAndFromGameOver()
	{
		Play("click PlayGame");
		Assert.True(gm.GUI_MazeSelection.activeSelf);
		Assert.False(gm.GUI_Menu.activeSelf);
		// This reaches the maze selection from the game-over screen: the level times out,
		// continuing is declined, then the game restarts.
		TimeOut(1);
		Play("click NotAcceptChance", "click RestartGame");
		Assert.True(gm.GUI_MazeSelection.activeSelf);
		Assert.False(gm.GUI_GameOver.activeSelf || gm.fireWorkPrefab.activeSelf);
	}

	/// <summary>
	/// Columns are maze type, starting seconds, camera size, player gravity scale, grid cells
	/// across and down, and the prefs counter that the new game raises. For example, type 2 starts
	/// with 15 s on a 2 by 2 grid, with a camera size of 12.05.
	/// </summary>
	[Theory]
	[InlineData(1, 12, 11.05f, 70, 2, 2, "totalGames")]
	[InlineData(2, 15, 12.05f, 90, 2, 2, "totalGames_Hexo")]
	[InlineData(3, 10, 12.05f, 70, 3, 3, "totalGames_Tripo")]
	public void NewGame_SetsUpTheMazeTypeAndGeneratesAMaze(int type, float time, float cameraSize, float gravityScale, int gx, int gy, string counter)
	{
		NewGame(type);
		Assert.Equal(time, scr__GameMaster.timeLeft);
		Assert.Equal(cameraSize, gm.CameraPrefab.orthographicSize);
		Assert.Equal(gravityScale, gm.playerPrefab.GetComponent<Rigidbody2D>().gravityScale);
		Assert.Equal((gx, gy), (scr__GameMaster.gx_num, scr__GameMaster.gy_num));
		Assert.Equal(1, PlayerPrefs.GetInt(counter));
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Maze"));
		Assert.NotNull(scr__GameMaster.finishLine);
		Assert.False(Player.activeSelf);
		Assert.True(gm.GUI_TapToContinue.activeSelf);
		// The "Tap to Start" text is printed only on the next frame, not by the clicks that built
		// the maze.
		Assert.Contains("\"Tap to Start\"", Play("wait 0.02"));
	}

	[Fact]
	public void TapToContinue_StartsTime_AndShowsThePlayer()
	{
		NewGame(1);
		string printed = Play("click TapToContinue");
		Assert.Contains("sound ac_goodLuck", printed);
		// "0 / 4" is the collected orbs over the orbs needed at level 1, the same 4 that the
		// time-out test checks.
		Assert.Contains("texts: \"12.0\" \"Level 1\" \"0 / 4\"", printed);
		Assert.Equal(1, Time.timeScale);
		Assert.True(gm.GUI_ControlPad.activeSelf && Player.activeSelf);
		Assert.False(gm.GUI_TapToContinue.activeSelf);
		Assert.NotNull(Player.GetComponent<scr_PlayerControl>().spawnEffectClone);
		// Time left is already below the 12 s start, so the countdown runs from the frame of the
		// tap.
		Assert.True(scr__GameMaster.timeLeft < 12);
	}

	[Fact]
	public void SteerAndRoll_TurnGravityAndCamera_AndMarkTheTrackers()
	{
		// Reseeding with 1 fixes the maze layout, so the later "roll" steps land the tracker
		// counts on 2 and then 4.
		Launch(1, null);
		NewGame(1);
		Play("click TapToContinue", "roll");
		Assert.Equal(2, scr__GameMaster.roomVisited);
		Play("pad left", "wait 0.5", "pad off");
		// Holding the pad left for half a second pulls gravity almost entirely toward negative x;
		// its full size is 9.81. The camera then matches both the player's turn and its x
		// position.
		Assert.True(Physics2D.gravity.x < -9);
		Assert.Equal(Player.transform.up.x, gm.CameraPrefab.transform.up.x);
		Assert.Equal(Player.transform.position.x, gm.CameraPrefab.transform.position.x);
		string printed = Play("roll", "show");
		Assert.Equal(4, scr__GameMaster.roomVisited);
		Assert.Contains("#Pgg#", printed);
		Assert.NotNull(Player.GetComponent<scr_PlayerControl>().hitEffectClone);
	}

	[Fact]
	public void Orb_IsCollectedWithItsSound()
	{
		Launch(2, null);
		NewGame(1);
		Play("click TapToContinue");
		float before = scr__GameMaster.OrbCollected;
		GameObject orb = GameObject.FindGameObjectsWithTag("Orb")[0];
		// Putting the player on the first orb lets the next frame collect it.
		Player.transform.position = orb.transform.position;
		Assert.Contains("sound ac_orbCapture", Play("wait 0.02"));
		Assert.Equal(before + 1, scr__GameMaster.OrbCollected);
		// Assert.False works on the orb because a destroyed object converts to false through the
		// stub's bool operator.
		Assert.False(orb);
	}

	[Fact]
	public void FinishLine_StartsTheNextLevel()
	{
		NewGame(1);
		Play("click TapToContinue", "roll");
		// Touching the finish line moves to level 2 in the same frame, growing the grid from 2 by
		// 2 to 3 by 2 behind the loading screen. Within 0.04 s more the rating follows: five
		// stars, where stars[4] is the fifth; the "perfect" sound; a "+0.7" bonus; and the player
		// shown again.
		Player.transform.position = scr__GameMaster.finishLine.transform.position;
		string printed = Play("wait 0.02");
		Assert.Contains("sound ac_portal", printed);
		Assert.True(gm.GUI_LoadingScreenPrefab.activeSelf);
		Assert.Equal(2, scr__GameMaster.mazeLevel);
		Assert.Equal((3, 2), (scr__GameMaster.gx_num, scr__GameMaster.gy_num));
		printed = Play("wait 0.04");
		Assert.Contains("sound ac_perfect", printed);
		Assert.True(gm.performanceStarsPrefab.GetComponent<scr_PerformanceStars>().stars[4].activeSelf);
		Assert.Contains("\"+0.7\"", printed);
		Assert.False(gm.GUI_LoadingScreenPrefab.activeSelf);
		Assert.True(Player.activeSelf);
	}

	[Fact]
	public void CheatKeys_ChangeTimeAndOrbs()
	{
		NewGame(2);
		Play("key X");
		// From the 15 s start of type 2, X leaves 35 s and C then 25 s. V sets the orb count to
		// 20.
		Assert.Equal(35, scr__GameMaster.timeLeft);
		Play("key C");
		Assert.Equal(25, scr__GameMaster.timeLeft);
		Play("key V");
		Assert.Equal(20, scr__GameMaster.OrbCollected);
	}

	[Fact]
	public void Countdown_SpeaksEachOfTheLastTenSecondsOnce()
	{
		NewGame(2);
		string printed = Play("click TapToContinue", "wait 15");
		int from = 0;
		for (int count = 10; count >= 1; count--)
		{
			// The trailing "\n" keeps "ac_CountDown 1" from matching inside "ac_CountDown 10".
			// Each search starts just past the previous hit, so the counts must come in falling
			// order.
			int at = printed.IndexOf("sound ac_CountDown " + count + "\n", from);
			Assert.True(at >= from, "count " + count);
			from = at + 1;
		}
		// Splitting on the sound name gives one piece more than the number of hits, so exactly ten
		// counts were spoken in the 15 s.
		Assert.Equal(10, printed.Split("sound ac_CountDown").Length - 1);
	}

	[Fact]
	public void TimeOut_OffersToContinue()
	{
		string printed = TimeOut(1);
		// A split length of 2 means the offer's sound played exactly once.
		Assert.Equal(2, printed.Split("sound ac_saveOrNot").Length);
		Assert.True(gm.GUI_SaveOrNotOption.activeSelf);
		Assert.False(scr__GameMaster.mazeOriginClone.activeSelf || Player.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(4, scr__GameMaster.requiredOrbs);
	}

	[Fact]
	public void ContinueByOrbs_PaysThem_OnlyWhenThereAreEnough()
	{
		TimeOut(1);
		scr__GameMaster.OrbCollected = 3;
		// With 3 orbs, fewer than the 4 required, the offer stays and nothing is taken. With 10,
		// four are paid, leaving 6, and the time restarts at 2 * 2 * 0.4 = 1.6 s, the same time
		// the video continue gives.
		Play("click AcceptChance orbs");
		Assert.True(gm.GUI_SaveOrNotOption.activeSelf);
		Assert.Equal(3, scr__GameMaster.OrbCollected);
		scr__GameMaster.OrbCollected = 10;
		Play("click AcceptChance orbs");
		Assert.Equal(6, scr__GameMaster.OrbCollected);
		Assert.Equal(1, scr__GameMaster.chanceUsed_orbs);
		Assert.Equal(2 * 2 * 0.4f, scr__GameMaster.timeLeft);
		Assert.True(gm.GUI_TapToContinue.activeSelf);
		Assert.Contains("sound ac_thankYou", Play("click TapToContinue"));
	}

	[Fact]
	public void ContinueByVideo_RewardsAFinishedAd()
	{
		TimeOut(1);
		string printed = Play("click AcceptChance video");
		// With no "ad" command given first, the rewarded video ends as Finished.
		Assert.Contains("Advertisement.Show rewardedVideoZone: Finished", printed);
		Assert.Equal(1, scr__GameMaster.chanceUsed_video);
		Assert.Equal(1.6f, scr__GameMaster.timeLeft);
		Assert.True(gm.GUI_TapToContinue.activeSelf);
		Assert.Contains("sound ac_thankYou", Play("click TapToContinue"));
	}

	[Fact]
	public void GameOver_FromTheOffer_RemovesTheMazeAndSaves()
	{
		TimeOut(1);
		string printed = Play("click NotAcceptChance");
		Assert.Contains("sound ac_gameOver", printed);
		Assert.True(gm.GUI_GameOver.activeSelf && gm.fireWorkPrefab.activeSelf);
		Assert.False(gm.GUI_SaveOrNotOption.activeSelf);
		// The maze and the player compare equal to null because the stub's == treats destroyed
		// objects as null.
		Assert.True(scr__GameMaster.mazeOriginClone == null && Player == null);
		Assert.Equal(1, PlayerPrefs.GetInt("totalGames"));
		Assert.False(scr__GameMaster.isGamePlay);
	}

	[Fact]
	public void Pause_DimsAndStops_AndResumeAsksForATap()
	{
		NewGame(1);
		Play("click TapToContinue", "key Escape");
		Assert.True(gm.GUI_Menu.activeSelf && gm.GUI_Button_Resume.activeSelf && gm.GUI_Button_QuitLevel.activeSelf);
		Assert.Equal(0, Time.timeScale);
		// Pausing dims the player and the maze tiles to alpha 0.15 and mutes the player's audio.
		// Resuming sets the player back to alpha 1 and the tiles to 0.75, but the audio is unmuted
		// and time restarts only after the tap.
		Assert.Equal(0.15f, Alpha(Player));
		Assert.Equal(0.15f, Alpha(GameObject.FindGameObjectsWithTag("Maze")[0]));
		Assert.True(Player.GetComponent<AudioSource>().mute);
		Play("click ResumeGame");
		Assert.True(gm.GUI_TapToContinue.activeSelf);
		Assert.Equal(1, Alpha(Player));
		Assert.Equal(0.75f, Alpha(GameObject.FindGameObjectsWithTag("Maze")[0]));
		Play("click TapToContinue");
		Assert.False(Player.GetComponent<AudioSource>().mute);
		Assert.Equal(1, Time.timeScale);

		// Paused and resumed before the first maze is built: no player yet.
		Launch(7, null);
		Play("click PlayGame", "click MazeSelection 1");
		// Menu and Resume are called straight from the inspector hooks before "wait 0.02" builds
		// the maze. Pause and resume must therefore run with no player, and still leave the player
		// and finish line active after the tap.
		gm.Inspector_Menu();
		gm.Inspector_ResumeGame();
		Play("wait 0.02", "click TapToContinue");
		Assert.True(Player.activeSelf && scr__GameMaster.finishLine.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void QuitLevel_FromThePause_EndsTheGame_AndReturnMenuGoesBack()
	{
		NewGame(1);
		// Steering right first turns gravity. Quitting the level must set gravity's y back to
		// -9.81, and returning to the menu must put the camera back at x = 0.
		Play("click TapToContinue", "pad right", "wait 0.3", "pad off", "click Menu", "click QuitLevel");
		Assert.True(gm.GUI_GameOver.activeSelf);
		Assert.True(Player == null);
		Assert.Equal(-9.81f, Physics2D.gravity.y);
		Play("click ReturnMenu");
		Assert.True(gm.GUI_Menu.activeSelf && gm.GUI_Button_Play.activeSelf);
		Assert.False(gm.GUI_GameOver.activeSelf || gm.GUI_Button_QuitLevel.activeSelf);
		Assert.Equal(0, gm.CameraPrefab.transform.position.x);

		// Quit before the first maze is built: no player yet.
		Launch(7, null);
		Play("click PlayGame", "click MazeSelection 1");
		gm.Inspector_Menu();
		// Quitting before the maze exists must still reach game over, with neither the game-over
		// flag nor the play flag left set.
		gm.Inspector_QuitLevel();
		Play("wait 0.02");
		Assert.True(gm.GUI_GameOver.activeSelf);
		Assert.False(scr__GameMaster.isGameOver || scr__GameMaster.isGamePlay);
	}

	[Fact]
	public void FreeOrbs_PayOutAfterTheAd()
	{
		// Level 3 pays an even amount from 10 to 14. Together with the level-25 rule test (19 × 5
		// to 19 × 7), this fits a payout of (level − 1) × 5 to 7, with the level capped at 20.
		scr__GameMaster.mazeLevel = 3;
		string printed = Play("click FreeOrbs");
		int orbs = (int)scr__GameMaster.OrbCollected;
		Assert.Contains("\"You got " + orbs + " Orbs\"", printed);
		Assert.InRange(orbs, 10, 14);
		Assert.Equal(0, orbs % 2);
		Assert.False(gm.GUI_Button_FreeOrbs.GetComponent<Button>().interactable);
	}

	[Fact]
	public void Links_OpenTheirPages()
	{
		// Three of the four clicks open a web page; the fourth, GoogleLeaderboard, opens the
		// leaderboard screen instead.
		string printed = Play("click URLFacebook", "click URLRateUs", "click ViewStore", "click GoogleLeaderboard");
		Assert.Contains("Application.OpenURL https://www.facebook.com/garvedex", printed);
		Assert.Equal(3, printed.Split("Application.OpenURL").Length - 1);
		Assert.Contains("Social.ShowLeaderboardUI", printed);
	}

	[Fact]
	public void GooglePlay_ReportsEachNewLevel()
	{
		// NewGame's own output is kept because the level-1 score and the achievement are reported
		// when the game starts. Key Z then skips to level 2, which reports a score of 2.
		string printed = NewGame(3) + Play("click TapToContinue", "key Z", "wait 0.2");
		Assert.Contains("Social.ReportScore 1 leaderboard_Tripo", printed);
		Assert.Contains("Social.ReportProgress achievement_Tripo 10", printed);
		Assert.Contains("Social.ReportScore 2 leaderboard_Tripo", printed);
	}

	[Fact]
	public void SavedData_IsReadBackAtTheNextLaunch()
	{
		// A temporary prefs file carries data from one launch to the next. The first run times out
		// a type-2 game with 20 orbs from key V and sets a new high score. After relaunching, the
		// Hexo game count and the orbs are read back, and only passing the saved level with Z
		// gives a new high score again.
		string file = Path.GetTempFileName();
		Launch(7, file);
		TimeOut(2);
		Play("key V", "click NotAcceptChance");
		Assert.True(scr__GameMaster.isNewHighScore);
		Launch(7, file);
		Assert.Equal(1, scr__GameMaster.totalGames_Hexo);
		Assert.Equal(20, scr__GameMaster.OrbCollected);
		NewGame(2);
		Assert.False(scr__GameMaster.isNewHighScore);
		Play("click TapToContinue", "key Z", "wait 0.2");
		Assert.True(scr__GameMaster.isNewHighScore);
		File.Delete(file);
	}

	[Fact]
	public void ScreenChanges_PlayTheTransitionAndTheButtonSound()
	{
		Assert.Contains("sound ac_button", Play("click ShowAbout"));
		Image image = gm.sceneTransitionPrefab.GetComponent<Image>();
		// The transition image is nearly opaque right after the click and fully clear one second
		// later.
		Assert.True(image.color.a > 0.9f);
		Play("wait 1");
		Assert.Equal(0, image.color.a);
	}
}
