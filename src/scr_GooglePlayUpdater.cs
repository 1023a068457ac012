using UnityEngine;

/// <summary>
/// Reports the level reached to the leaderboard and the achievement of the current maze type.
/// </summary>
public class scr_GooglePlayUpdater : MonoBehaviour {
	// One per maze type, in maze type order.
	public string[] leaderboardIds;
	public string[] achievementIds;

	public void GooglePlayLeaderboard ()
	{
		Social.ReportScore((long)scr__GameMaster.mazeLevel, leaderboardIds[scr__GameMaster.mazeType - 1], (bool success) => { });
	}

	public void GooglePlayAchievement ()
	{
		// 5 percent a level, full at level 20.
		Social.ReportProgress(achievementIds[scr__GameMaster.mazeType - 1], Mathf.Min(scr__GameMaster.mazeLevel * 5.0f, 100.0f), (bool success) => { });
	}
}
