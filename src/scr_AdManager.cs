/*
 * Shows Unity Ads and turns the outcome into a reward flag on scr__GameMaster. ShowAd plays an ad
 * only when one is ready, and it pauses the game by setting Time.timeScale to zero until the ad
 * stops showing. A finished or skipped ad sets the flag. A failed ad clears it, writes a message
 * to a UI Text and initializes the ad service again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class scr_AdManager : MonoBehaviour {
	public GameObject GUI_LoadingScreen;
	public GameObject GUI_TapToContinue;
	public GameObject GUI_MessageRewardFailed;
	
	
	[SerializeField] string gameID = "YOUR_GAME_ID";
	
	void Awake()
	{
		Advertisement.Initialize(gameID, true);		
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	private void AdCallbackhandler(ShowResult result)
	{
		switch(result)
		{
			case ShowResult.Finished:
				scr__GameMaster.rewardPlayer = true;
				break;
				
			case ShowResult.Skipped:
				scr__GameMaster.rewardPlayer = true;
				break;
				
			case ShowResult.Failed:
			{
				scr__GameMaster.rewardPlayer = false;
				GUI_MessageRewardFailed.GetComponent<Text>().text = "Sorry, Video is Failed to Load.\nPlease Check Your Internet Connection";
				Advertisement.Initialize(gameID, true);
				break;
			}
			
		}
		
		
	}



	public void ShowAd(string zone = "")
	{
		// An empty zone is turned into null so that isReady and Show fall back to the default
		// zone.
		if(string.Equals(zone, string.Empty))
			zone = null;
		
		ShowOptions options = new ShowOptions();
		options.resultCallback = AdCallbackhandler;

		if(Advertisement.isReady(zone))
		{
		   Advertisement.Show(zone, options);
		   StartCoroutine(WaitForAd());
		}
	}
	
	private IEnumerator WaitForAd()
	{
		// The scale is saved so that it can be restored exactly. The coroutine can still poll at
		// scale zero because yield return null waits one frame, and frames do not depend on
		// timeScale.
		float currentTimeScale = Time.timeScale;
		Time.timeScale = 0;
		
		yield return null;
		
		while (Advertisement.isShowing)
			yield return null;
		
		Time.timeScale = currentTimeScale;
	}
}
