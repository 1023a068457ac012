using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The status during play: time left, level, orbs collected of those required, and for a few
/// seconds after a level the bonus time it gave.
/// </summary>
public class scr_inGameStatus : MonoBehaviour {
	public static float displayBonusTimeDuration;
	public Text text_timeLeft, text_mazeLevel, text_orbs, text_bonusTime;

	void Update ()
	{
		text_timeLeft.text = scr__GameMaster.timeLeft.ToString("0.0");
		text_mazeLevel.text = "Level " + scr__GameMaster.mazeLevel;
		text_orbs.text = scr__GameMaster.OrbCollected + " / " + scr__GameMaster.requiredOrbs;

		if(displayBonusTimeDuration > 0.0f)
		{
			text_bonusTime.text = "+" + scr__GameMaster.bonusTime_Display.ToString("0.0");
			displayBonusTimeDuration -= Time.deltaTime;
		}
		else
		{
			text_bonusTime.text = string.Empty;
		}
	}
}
