using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prompt before play goes on: "Tap to Start" at a new game, "Tap to Continue" otherwise.
/// </summary>
public class scr_TapToContinue : MonoBehaviour {
	public static bool justStarted;
	private Text myText;

	void Awake ()
	{
		myText = GetComponent<Text>();
	}

	void Update ()
	{
		if(justStarted)
		{
			myText.text = "Tap to Start";
		}
		else
		{
			myText.text = "Tap to Continue";
		}
	}

	void OnDisable ()
	{
		justStarted = false;
	}
}
