// The scene that Unity would load, built in code on the stand-ins: every object that the scripts
// look up, named after the field that holds it, with the components the scripts call, and wired as
// the scene would wire it. Prefabs are kept inactive; the scene wakes when it is all wired.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
	/// <summary>
	/// The tile prefab goes on this layer, and tileMask gets bit 1 &lt;&lt; 8 = 256. Program.Roll
	/// passes that mask to Physics2D.OverlapPoint, so only objects on layer 8 stop the player.
	/// </summary>
	public const int tileLayer = 8;
	public readonly scr__GameMaster gameMaster;
	/// <summary>
	/// Every Text that Scene creates is added here, in creation order. Report quotes each one that
	/// is active in the hierarchy and not empty.
	/// </summary>
	public readonly List<Text> texts = new List<Text>();

	// The panels that a scene of these screens shows only when they are called for, and each
	// object's panel.
	static readonly string[] hidden = { "GUI_Statistic", "GUI_About", "GUI_Setting", "GUI_GooglePlay", "GUI_Unlock",
		"GUI_MazeSelection", "GUI_TapToContinue", "GUI_SaveOrNotOption", "GUI_LoadingScreenPrefab", "GUI_GameOver",
		"GUI_Button_Resume", "GUI_Button_QuitLevel" };
	/// <summary>
	/// Maps a child field name to the GUI_ field of its parent panel. For example,
	/// GUI_Button_HexoMaze goes under GUI_MazeSelection, so it is hidden whenever that panel is.
	/// </summary>
	static readonly Dictionary<string, string> panels = new Dictionary<string, string> {
		{ "GUI_Button_Play", "GUI_Menu" }, { "GUI_Button_Resume", "GUI_Menu" }, { "GUI_Button_QuitLevel", "GUI_Menu" },
		{ "GUI_Button_FreeOrbs", "GUI_Menu" }, { "GUI_MessageFreeOrbsFailed", "GUI_Menu" },
		{ "GUI_Button_HexoMaze", "GUI_MazeSelection" }, { "GUI_Button_TripoMaze", "GUI_MazeSelection" },
		{ "GUI_Image_Lock1", "GUI_MazeSelection" }, { "GUI_Image_Lock2", "GUI_MazeSelection" },
		{ "GUI_MessageRewardFailed", "GUI_SaveOrNotOption" } };

	public Scene()
	{
		GameObject root = new GameObject("Scene");
		// Everything below root stays inactive while fields are still unset. Behaviours that look
		// up components or fields on waking would otherwise see nulls.
		root.SetActive(false);
		// The same component is kept in gameMaster and in the local gm.
		scr__GameMaster gm = gameMaster = Make("GM", root).AddComponent<scr__GameMaster>();
		LayerMask tileMask = new LayerMask { value = 1 << tileLayer };
		gm.tileMask = tileMask;

		// GUI
		List<FieldInfo> gui = new List<FieldInfo>(typeof(scr__GameMaster).GetFields(BindingFlags.Public | BindingFlags.Instance))
			.FindAll(f => f.Name.StartsWith("GUI_"));
		// One object per public GUI_ field of scr__GameMaster. GUI_Button_ fields also get a
		// Button, which Report uses to print "(off)" when it is not interactable. GUI_Message
		// fields get a Text, so they appear among texts and never in Report's shown list.
		foreach (FieldInfo f in gui)
		{
			GameObject panel = Make(f.Name, root);
			f.SetValue(gm, panel);
			if (f.Name.StartsWith("GUI_Button_")) panel.AddComponent<Button>();
			if (f.Name.StartsWith("GUI_Message")) texts.Add(panel.AddComponent<Text>());
		}
		// This is a second pass because a parent named in panels must already exist. For example,
		// GUI_MessageRewardFailed can only be parented once GUI_SaveOrNotOption has been made by
		// the first loop.
		foreach (FieldInfo f in gui)
		{
			GameObject panel = (GameObject)f.GetValue(gm);
			if (panels.TryGetValue(f.Name, out string parent)) panel.transform.parent = ((GameObject)typeof(scr__GameMaster).GetField(parent).GetValue(gm)).transform;
			// A hidden panel turns off its children too. Their own active flag stays true, so they
			// show as soon as the panel is activated.
			if (System.Array.IndexOf(hidden, f.Name) >= 0) panel.SetActive(false);
		}
		// GUI_TapToContinue does not start with GUI_Message, so it gets its Text here. That gives
		// scr_TapToContinue a Text to find in Awake and lets Report print the prompt.
		texts.Add(gm.GUI_TapToContinue.AddComponent<Text>());
		gm.GUI_TapToContinue.AddComponent<scr_TapToContinue>();
		scr_inGameStatus status = gm.GUI_inGameStats.AddComponent<scr_inGameStatus>();
		status.text_timeLeft = StatusText("text_timeLeft", gm);
		status.text_mazeLevel = StatusText("text_mazeLevel", gm);
		status.text_orbs = StatusText("text_orbs", gm);
		status.text_bonusTime = StatusText("text_bonusTime", gm);

		// Common objects
		gm.CameraPrefab = Make("CameraPrefab", root).AddComponent<Camera>();
		// Host runs LateUpdate only on enabled behaviours, so the camera does not follow until
		// something enables this component.
		gm.CameraPrefab.gameObject.AddComponent<scr_CameraFollow>().enabled = false;
		gm.audioManagerPrefab = Make("audioManagerPrefab", root);
		gm.audioManagerPrefab.AddComponent<AudioSource>();
		scr_AudioManager audio = gm.audioManagerPrefab.AddComponent<scr_AudioManager>();
		// Each AudioClip field gets a clip named after the field, so a played sound can be told
		// apart by name.
		foreach (FieldInfo f in typeof(scr_AudioManager).GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(audio, new AudioClip { name = f.Name });
		audio.ac_CountDown = new AudioClip[10];
		// Index i holds the clip named "ac_CountDown " + (i + 1): index 0 is "ac_CountDown 1" and
		// index 9 is "ac_CountDown 10".
		for (int i = 0; i < 10; i++) audio.ac_CountDown[i] = new AudioClip { name = "ac_CountDown " + (i + 1) };
		gm.adManager = Make("adManager", root);
		scr_AdManager ads = gm.adManager.AddComponent<scr_AdManager>();
		// The ad manager is given the same panel objects that the game master holds, so both
		// scripts show and hide one object.
		ads.GUI_LoadingScreen = gm.GUI_LoadingScreenPrefab;
		ads.GUI_TapToContinue = gm.GUI_TapToContinue;
		ads.GUI_MessageRewardFailed = gm.GUI_MessageRewardFailed;
		gm.dataManager = Make("dataManager", root);
		gm.dataManager.AddComponent<scr_DataManager>();
		gm.googlePlay = Make("googlePlay", root);
		scr_GooglePlayUpdater googlePlay = gm.googlePlay.AddComponent<scr_GooglePlayUpdater>();
		// scr_GooglePlayUpdater indexes these arrays with mazeType - 1. mazeType 1 reports to
		// leaderboard_Quado and mazeType 3 to leaderboard_Tripo.
		googlePlay.leaderboardIds = new[] { "leaderboard_Quado", "leaderboard_Hexo", "leaderboard_Tripo" };
		googlePlay.achievementIds = new[] { "achievement_Quado", "achievement_Hexo", "achievement_Tripo" };
		gm.gravityChangerPrefab = Make("gravityChangerPrefab", root);
		gm.gravityChangerPrefab.AddComponent<scr_GravityChanger>();
		gm.sceneTransitionPrefab = Make("sceneTransitionPrefab", root);
		gm.sceneTransitionPrefab.AddComponent<Image>();
		gm.sceneTransitionPrefab.AddComponent<scr_SceneTransition>();
		gm.performanceStarsPrefab = Make("performanceStarsPrefab", root);
		GameObject[] stars = new GameObject[5];
		// Five inactive children. scr_PerformanceStars.showStar(3) turns on star1 to star3 and
		// leaves star4 and star5 off.
		for (int i = 0; i < 5; i++) stars[i] = Make("star" + (i + 1), gm.performanceStarsPrefab, false);
		gm.performanceStarsPrefab.AddComponent<scr_PerformanceStars>().stars = stars;
		gm.fireWorkPrefab = Make("fireWorkPrefab", root, false);
		gm.snowFlakePrefab = Make("snowFlakePrefab", root);
		gm.backgroundPrefab = Make("backgroundPrefab", root);

		// Prefabs
		GameObject tile = Prefab("tilePrefab", "Maze", 5.5f, false);
		tile.layer = tileLayer;
		tile.AddComponent<SpriteRenderer>();
		scr_Tile_RandomSprite look = tile.AddComponent<scr_Tile_RandomSprite>();
		look.tile_common = new[] { new Sprite { name = "tile_common" } };
		look.tile_special = new[] { new Sprite { name = "tile_special" } };
		GameObject tracker = Prefab("trackerPrefab", "Tracker", 5.5f, true);
		tracker.AddComponent<SpriteRenderer>();
		// The field points at the prefab itself. Host.Copy remaps references inside the copied
		// hierarchy, so each placed tracker refers to its own copy.
		tracker.AddComponent<scr_Tracker>().tracker = tracker;
		GameObject mazeOrigin = Prefab("mazeOriginPrefab", "Untagged", 0, false);
		mazeOrigin.AddComponent<scr_MazeOrigin>();

		GameObject maze = Prefab("mazeQuadoPrefab", "Untagged", 0, false);
		maze.AddComponent<scr_MazeGenerator>();
		scr_Generate_Quado generator = maze.AddComponent<scr_Generate_Quado>();
		generator.mazeGenerator = maze;
		generator.tilePrefab = tile;
		generator.trackerPrefab = tracker;
		// Finish and orb are triggers of size 1. Against the player's size-1 box, the host reports
		// a touch only when the centres are less than (1 + 1) / 2 = 1 apart on both axes. Roll's
		// 5.5 steps land exactly on tile positions, so the player overlaps these only when it
		// stops on their tile.
		generator.finishLinePrefab = Prefab("finishLinePrefab", "Finish", 1, true);
		generator.playerSpawnerPrefab = Prefab("playerSpawnerPrefab", "Untagged", 0, false);
		generator.craverPrefab = Prefab("craverPrefab", "Untagged", 0, false);
		generator.tileMask = tileMask;
		generator.gameMasterPrefab = gm.gameObject;
		generator.mazeOriginPrefab = mazeOrigin;
		generator.orbPrefab = Prefab("orbPrefab", "Orb", 1, true);
		// The square generator is the only one the sources hold, so it fills all three slots.
		gm.mazeQuadoPrefab = gm.mazeHexoPrefab = gm.mazeTripoPrefab = maze;

		// A Rigidbody2D together with a BoxCollider2D is what makes Host.Triggers test this object
		// against the trigger boxes.
		GameObject player = gm.playerPrefab = Prefab("playerPrefab", "Player", 1, false);
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<SpriteRenderer>();
		player.AddComponent<AudioSource>();
		scr_PlayerControl control = player.AddComponent<scr_PlayerControl>();
		// Made with Make, so this object is an active child of the player and is copied along with
		// it.
		control.slidingEffectPrefab = Make("slidingEffectPrefab", player);
		control.spawnEffectPrefab = Prefab("spawnEffectPrefab", "Untagged", 0, false);
		control.hitEffectPrefab = Prefab("hitEffectPrefab", "Untagged", 0, false);

		root.SetActive(true);
	}

	/// <summary>
	/// Hangs the Text under GUI_inGameStats, so the status lines hide with that panel. It also
	/// registers the Text for Report.
	/// </summary>
	Text StatusText(string name, scr__GameMaster gm)
	{
		Text text = Make(name, gm.GUI_inGameStats).AddComponent<Text>();
		texts.Add(text);
		return text;
	}

	static GameObject Make(string name, GameObject parent, bool shown = true)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the active flag. A child made under an inactive parent is then
		// inactive in the hierarchy, whatever shown says.
		go.transform.parent = parent.transform;
		go.SetActive(shown);
		return go;
	}

	/// <summary>An inactive template, with a box collider of the given size where size is above 0.</summary>
	static GameObject Prefab(string name, string tag, float size, bool trigger)
	{
		// A prefab has no parent and stays inactive. The host never runs its behaviours; copies
		// are made from it instead.
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.tag = tag;
		// With size 0 no collider is added, so such a template neither blocks Roll nor takes part
		// in triggers.
		if (size > 0)
		{
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.size = new Vector2(size, size);
			box.isTrigger = trigger;
		}
		return go;
	}
}
