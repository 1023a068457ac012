// Stand-ins, not the real packages: Unity's UI and scene management, the Unity Ads service and the
// Google Play Games sign-in, with only the members that the game calls.
using System;

namespace UnityEngine.UI
{
	public class Button : Behaviour { public bool interactable = true; }
	public class Text : Behaviour { public string text = ""; }
	public class Image : Behaviour { public Color color = Color.white; }
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Nothing in this namespace is called; the class only makes the namespace exist.</summary>
	public static class SceneManager { }
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary>Plain ad service: ready once initialised; an ad ends at once with the outcome that the host set.</summary>
	public static class Advertisement
	{
		internal static bool initialized;
		public static bool isShowing;

		public static void Initialize(string gameId, bool testMode) { initialized = true; }
		public static bool isReady(string placementId) { return initialized; }

		public static void Show(string placementId, ShowOptions options)
		{
			Host.Print("Advertisement.Show " + placementId + ": " + Host.AdResult);
			options.resultCallback(Host.AdResult);
		}
	}
}

namespace GooglePlayGames
{
	/// <summary>Plain sign-in service: a signed-in test player.</summary>
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public bool IsAuthenticated() { return true; }
	}
}
