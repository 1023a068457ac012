/*
 * Plays one-shot sound effects and announcer lines chosen by number, and speaks a countdown for
 * the last ten seconds of play. Every clip goes through AudioSource.PlayClipAtPoint at the world
 * origin, so no AudioSource on this object is used. Each frame during gameplay, Update hands
 * scr__GameMaster.timeLeft to countDownAnnouncer. That method maps the time to a whole-second
 * bucket and plays the clip for that bucket once, using prevCountDown to remember what was already
 * spoken.
 */
using UnityEngine;

public class scr_AudioManager : MonoBehaviour {

    public AudioClip ac_portal;
    public AudioClip ac_gameOver;
    public AudioClip ac_button;
	public AudioClip ac_orbCapture;
	public AudioClip ac_newHighscore;
	public AudioClip ac_saveOrNot;
	public AudioClip ac_goodLuck;
	public AudioClip ac_thankYou;
	public AudioClip ac_perfect;
	public AudioClip ac_excellent;
	public AudioClip ac_notBad;
	public AudioClip ac_youCouldHaveDoneBetter;
	public AudioClip ac_areYouEvenTrying;
	/// <summary>
	/// Indexed by bucket minus one, so elements 0 to 9 hold the clips for seconds 1 to 10, and the
	/// array needs at least ten entries.
	/// </summary>
	public AudioClip[] ac_CountDown;
	
	/// <summary>
	/// countDown is the bucket for the current frame. prevCountDown is the last bucket announced,
	/// and 0 means none has been announced yet.
	/// </summary>
	private int countDown;
	private int prevCountDown;

	// Use this for initialization
	void Start ()
	{
		countDown = 0;
		prevCountDown = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(scr__GameMaster.isGamePlay)
		{
			countDownAnnouncer();
		}
	}

    /// <summary>
    /// Choices 1, 4, 5, 6, 7 and 8 each play a clip. Choices 2, 3 and any other number play
    /// nothing.
    /// </summary>
    public void playSoundFX(int choice)
    {
        switch (choice)
        {
            case 1:
                AudioSource.PlayClipAtPoint(ac_portal, new Vector2(0, 0));
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                AudioSource.PlayClipAtPoint(ac_button, new Vector2(0, 0));
                break;
            case 5:
                AudioSource.PlayClipAtPoint(ac_gameOver, new Vector2(0, 0));
                break;
			case 6:
				AudioSource.PlayClipAtPoint(ac_orbCapture, new Vector2(0, 0));
				break;
			case 7:
				AudioSource.PlayClipAtPoint(ac_newHighscore, new Vector2(0, 0));
				break;
			case 8:
				AudioSource.PlayClipAtPoint(ac_saveOrNot, new Vector2(0, 0));
				break;
        }
    }

	/// <summary>
	/// Choices 1 to 7 map to the seven announcer clips in the order the fields are declared. Any
	/// other value is silent.
	/// </summary>
	public void playAnnouncer(int choice)
	{
		switch(choice)
		{
			case 1:
				AudioSource.PlayClipAtPoint(ac_goodLuck, new Vector2(0, 0));
				break;
			case 2:
				AudioSource.PlayClipAtPoint(ac_thankYou, new Vector2(0, 0));
				break;
			case 3:
				AudioSource.PlayClipAtPoint(ac_perfect, new Vector2(0, 0));
				break;
			case 4:
				AudioSource.PlayClipAtPoint(ac_excellent, new Vector2(0, 0));
				break;
			case 5:
				AudioSource.PlayClipAtPoint(ac_notBad, new Vector2(0, 0));
				break;
			case 6:
				AudioSource.PlayClipAtPoint(ac_youCouldHaveDoneBetter, new Vector2(0, 0));
				break;
			case 7:
				AudioSource.PlayClipAtPoint(ac_areYouEvenTrying, new Vector2(0, 0));
				break;
		}
	}

	#region Private Method

	/// <summary>
	/// timeLeft is checked against the thresholds 1 through 10 in rising order, and the first match
	/// sets the bucket. For example, 3.4 fails the "at most 3" test and passes the "at most 4"
	/// test, so countDown becomes 4 and ac_CountDown[3] plays. It stays 4 until timeLeft drops to 3
	/// or below.
	/// </summary>
	private void countDownAnnouncer()
	{
		// At exactly zero the bucket keeps its last value, so the "1" clip is not replayed when
		// time runs out.
		if(scr__GameMaster.timeLeft == 0)
		{
			// do nothing
		}
		else if(scr__GameMaster.timeLeft <= 1)
		{
			countDown = 1;
		}
		else if(scr__GameMaster.timeLeft <= 2)
		{
			countDown = 2;
		}
		else if(scr__GameMaster.timeLeft <= 3)
		{
			countDown = 3;
		}
		else if(scr__GameMaster.timeLeft <= 4)
		{
			countDown = 4;
		}
		else if(scr__GameMaster.timeLeft <= 5)
		{
			countDown = 5;
		}
		else if(scr__GameMaster.timeLeft <= 6)
		{
			countDown = 6;
		}
		else if(scr__GameMaster.timeLeft <= 7)
		{
			countDown = 7;
		}
		else if(scr__GameMaster.timeLeft <= 8)
		{
			countDown = 8;
		}
		else if(scr__GameMaster.timeLeft <= 9)
		{
			countDown = 9;
		}
		else if(scr__GameMaster.timeLeft <= 10)
		{
			countDown = 10;
		}
		else if(scr__GameMaster.timeLeft > 10)
		{
			// Above ten seconds, both fields are reset. If time later falls under ten again, the
			// countdown is announced from the top once more.
			countDown = 0;
			prevCountDown = 0;
		}

		// Only a change of bucket plays a sound, so each second is spoken once rather than on
		// every frame.
		if(countDown != prevCountDown)
		{
			switch(countDown)
			{
				case 1:
				{
					AudioSource.PlayClipAtPoint(ac_CountDown[0], new Vector2(0, 0));
					prevCountDown = countDown;
					break;
				}
				case 2:
				{
					AudioSource.PlayClipAtPoint(ac_CountDown[1], new Vector2(0, 0));
					prevCountDown = countDown;
					break;
				}
				case 3:
				{
					AudioSource.PlayClipAtPoint(ac_CountDown[2], new Vector2(0, 0));
					prevCountDown = countDown;
					break;
				}
				case 4:
				{
					AudioSource.PlayClipAtPoint(ac_CountDown[3], new Vector2(0, 0));
					prevCountDown = countDown;
					break;
				}
				case 5:
				{
					AudioSource.PlayClipAtPoint(ac_CountDown[4], new Vector2(0, 0));
					prevCountDown = countDown;
					break;
				}
				case 6:
				{
					AudioSource.PlayClipAtPoint(ac_CountDown[5], new Vector2(0, 0));
					prevCountDown = countDown;
					break;
				}
				case 7:
				{
					AudioSource.PlayClipAtPoint(ac_CountDown[6], new Vector2(0, 0));
					prevCountDown = countDown;
					break;
				}
				case 8:
				{
					AudioSource.PlayClipAtPoint(ac_CountDown[7], new Vector2(0, 0));
					prevCountDown = countDown;
					break;
				}
				case 9:
				{
					AudioSource.PlayClipAtPoint(ac_CountDown[8], new Vector2(0, 0));
					prevCountDown = countDown;
					break;
				}
				case 10:
				{
					AudioSource.PlayClipAtPoint(ac_CountDown[9], new Vector2(0, 0));
					prevCountDown = countDown;
					break;
				}
				// Bucket 0, which is the state above ten seconds, falls through to here and plays
				// nothing.
				default:
					break;
			}
		}
	}
	#endregion
}
