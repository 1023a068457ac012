using UnityEngine;

/// <summary>
/// Keeps the orbs, the games played per maze type and the best level per maze type in PlayerPrefs.
/// </summary>
public class scr_DataManager : MonoBehaviour {

	void Awake ()
	{
		scr__GameMaster.OrbCollected = PlayerPrefs.GetFloat("OrbCollected");
		scr__GameMaster.totalGames = PlayerPrefs.GetInt("totalGames");
		scr__GameMaster.totalGames_Hexo = PlayerPrefs.GetInt("totalGames_Hexo");
		scr__GameMaster.totalGames_Tripo = PlayerPrefs.GetInt("totalGames_Tripo");
	}

	public void Save ()
	{
		PlayerPrefs.SetFloat("OrbCollected", scr__GameMaster.OrbCollected);
		PlayerPrefs.SetInt("totalGames", scr__GameMaster.totalGames);
		PlayerPrefs.SetInt("totalGames_Hexo", scr__GameMaster.totalGames_Hexo);
		PlayerPrefs.SetInt("totalGames_Tripo", scr__GameMaster.totalGames_Tripo);

		// The best level of each maze type is kept under its own key.
		string bestLevelKey = "bestLevel_" + scr__GameMaster.mazeType;
		if(scr__GameMaster.mazeLevel > PlayerPrefs.GetFloat(bestLevelKey))
		{
			PlayerPrefs.SetFloat(bestLevelKey, scr__GameMaster.mazeLevel);
			scr__GameMaster.isNewHighScore = true;
		}

		PlayerPrefs.Save();
	}
}
