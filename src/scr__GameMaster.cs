/*
 * Runs the game loop from one MonoBehaviour. Menu buttons call the public Inspector_ methods,
 * which set static flags such as isGamePlay, isNewGame and createLevel; Update reads those flags
 * each frame to reset a run, build the maze prefab for mazeType, spawn the player and tick the
 * timers. When timeLeft runs out, Update holds the game on the save-or-not panel until a continue
 * reward or a decline arrives, and isGameOver makes the next frame save and tear the level down.
 * Advancing a level goes through Delay, which grows the grid, raises mazeLevel, adds bonus time
 * and sets createLevel again. Time.timeScale doubles as the pause switch throughout.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class scr__GameMaster : MonoBehaviour {
	/// <summary>
	/// Awake sets this to 1; at 0, Start locks the HexoMaze and TripoMaze buttons and Update
	/// doubles requiredOrbs.
	/// </summary>
	private int FreeOrPlusVersion;
	//COMMON_OBJECT
	public static GameObject gameMasterPrefab;
	private GameObject gameMasterClone;
	public GameObject googlePlay, dataManager, adManager, audioManagerPrefab, gravityChangerPrefab;
	public static GameObject audioManager;
	public Camera CameraPrefab;
	public GameObject sceneTransitionPrefab, backgroundPrefab, fireWorkPrefab, snowFlakePrefab;
	public static GameObject sceneTransition;
	public GameObject performanceStarsPrefab;

	//GUI_OBJECT
	public GameObject GUI_Button_HexoMaze, GUI_Button_TripoMaze,
	GUI_Image_Lock1,GUI_Image_Lock2,
	GUI_Menu, GUI_Button_Resume, GUI_Button_Play, GUI_Button_QuitLevel, GUI_Button_FreeOrbs, GUI_inGameStats,
	GUI_Button_Menu, GUI_Button_Statistic, GUI_Button_About, GUI_Button_Setting, GUI_Button_GooglePlay, GUI_Button_Unlock,
	GUI_Statistic, GUI_About, GUI_Setting, GUI_GooglePlay, GUI_Unlock, GUI_MazeSelection, GUI_GameOver, 
	GUI_TapToContinue, GUI_ControlPad, GUI_SaveOrNotOption, GUI_MessageRewardFailed, GUI_MessageFreeOrbsFailed;
	/// <summary>
	/// Static copies of scene objects are filled in Awake from the matching instance fields, so
	/// static methods and other scripts can reach them without a reference to this component.
	/// </summary>
	public static GameObject GUI_LoadingScreen;
	public GameObject GUI_LoadingScreenPrefab; 

	//MAZE_OBJECT
	public GameObject mazeQuadoPrefab, mazeHexoPrefab, mazeTripoPrefab;
	/// <summary>
	/// Shared level objects; LevelInitiallization reads playerSpawner's position to place the
	/// player, and the pause and resume handlers toggle finishLine only when it is not null.
	/// </summary>
	public static GameObject mazeOriginClone, finishLine, playerSpawner;

	//PLAYER_OBJECT
	public LayerMask tileMask;
	public GameObject playerPrefab;
	/// <summary>
	/// The live player instance, replaced on every level build; Update, the pause handlers and the
	/// reward code all reach the player through this field.
	/// </summary>
	public static GameObject playerClone;
	
	//MAZE_DATA
	[SerializeField] private string gameID = "YOUR_UNITY_ADS_GAME_ID";
	/// <summary>
	/// Orb balance; the orb continue subtracts requiredOrbs from it, and free-orb rewards and the V
	/// key add to it.
	/// </summary>
	public static float OrbCollected;
	/// <summary>
	/// Recomputed every gameplay frame from chanceUsed_orbs and mazeLevel, so the price of an orb
	/// continue rises within a run.
	/// </summary>
	public static float requiredOrbs;
	/// <summary>
	/// Per-run continue counters, zeroed by initNewGame; chanceUsed_video caps video continues and
	/// chanceUsed_orbs raises the orb price quadratically.
	/// </summary>
	public static int chanceUsed_orbs, chanceUsed_video;
	/// <summary>
	/// One flag with two uses: during the save-or-not pause it grants a continue through
	/// getPlayerReward, and outside gameplay Update turns it into a free-orb payout through
	/// getFreeOrbsReward.
	/// </summary>
	public static bool rewardPlayer;
	/// <summary>
	/// Holds "video" or "orbs" as set by Inspector_AcceptChance; getPlayerReward reads it to decide
	/// which counter to charge.
	/// </summary>
	public string rewardMethod;
	/// <summary>
	/// mazeType is 1, 2 or 3 and selects the prefab, timings and grading thresholds; mazeSize,
	/// gx_num and gy_num grow through increaseMazeSize.
	/// </summary>
	public static int mazeType, mazeSize, gx_num, gy_num;
	/// <summary>
	/// Starts at 1 in initNewGame and goes up by one per cleared level in Delay; it feeds
	/// requiredOrbs and the free-orb payout.
	/// </summary>
	public static float mazeLevel;
	private float spawnX;
	private float spawnY;

	//GAME_DATA
	public static int totalGames, totalGames_Hexo, totalGames_Tripo;
	/// <summary>
	/// timeLeft is the countdown in seconds; remainingTimeAtLevel is what was left when the last
	/// level ended; roomVisited counts rooms during a level and is cleared by getBonusTime.
	/// </summary>
	public static float timeLeft, remainingTimeAtLevel, roomVisited;
	/// <summary>
	/// Set in getBonusTime; bonusTime_Performance also stays in place as the numerator for the star
	/// grading of the next level.
	/// </summary>
	public static float bonusTime_Performance, bonusTime_Fixed, bonusTime_Total, bonusTime_Display;
	public static float usedTime;
	public static bool isNewHighScore;

	//BOOLEAN_VALUE
	public static bool isGamePlay, isNewGame, createLevel;
	/// <summary>
	/// mazeReady is raised once a new maze exists, and LevelInitiallization clears it after
	/// spawning the player; isSaveOrNot keeps the game held on the continue panel.
	/// </summary>
	public static bool mazeReady, isSaveOrNot, isGameOver, isJustStart, isRespawn;
	/// <summary>
	/// isPause only mirrors Time.timeScale == 0 and is refreshed every frame.
	/// </summary>
	public static bool isPause, menuScreen, showStatisticScreen;

	// Use this for initialization
	void Awake() {
		// Fixed at 1 here, so in this build Start always takes the unlocked branch.
		FreeOrPlusVersion = 1;
		performanceStarsPrefab.SetActive (true);
		backgroundPrefab.SetActive (true);
		snowFlakePrefab.SetActive (true);
		GUI_GameOver.SetActive (false);
		GUI_Menu.SetActive (true);
		GUI_ControlPad.SetActive (false);
		this.GUI_Button_Menu.GetComponent<Button> ().interactable = false;

		// Publish the instance references into the static fields before any Start or Update runs.
		scr__GameMaster.sceneTransition = this.sceneTransitionPrefab;
		scr__GameMaster.GUI_LoadingScreen = this.GUI_LoadingScreenPrefab;
		scr__GameMaster.audioManager = this.audioManagerPrefab;
	}

	void Start() {
		// At 0 the two extra maze types are shown locked and their buttons cannot be pressed.
		if (FreeOrPlusVersion == 0) {
			this.GUI_Button_Unlock.SetActive (true);
			GUI_Image_Lock1.SetActive (true);
			GUI_Image_Lock2.SetActive (true);
			GUI_Button_HexoMaze.GetComponent<Button> ().interactable = false;
			GUI_Button_TripoMaze.GetComponent<Button> ().interactable = false;

		} else {
			this.GUI_Button_Unlock.SetActive (false);
			GUI_Image_Lock1.SetActive (false);
			GUI_Image_Lock2.SetActive (false);
			GUI_Button_HexoMaze.GetComponent<Button> ().interactable = true;
			GUI_Button_TripoMaze.GetComponent<Button> ().interactable = true;
		}

		// Puts the camera at the standard 2D position, 10 units in front of the z = 0 plane.
		CameraPrefab.GetComponent<Transform>().position = new Vector3 (0, 0, -10);
		CameraPrefab.GetComponent<Transform>().rotation = Quaternion.identity;
		scr__GameMaster.isGamePlay = false;
		scr__GameMaster.createLevel = false;
		// Default maze type is 2 until Inspector_MazeSelection sets another.
		scr__GameMaster.mazeType = 2;
	}

	// Update is called once per frame
	void Update () { 
		// Passing "nothing" means only keyboard keys can trigger the debug actions in CheatMove on
		// this path.
		this.CheatMove ("nothing");
		this.quitButtonHandler (isGamePlay);

		// Mirror the time scale into isPause every frame, whichever code changed it.
		if (Time.timeScale == 0) {
			isPause = true;
		} else {
			isPause = false;
		}

		if (scr__GameMaster.isGamePlay) {
			if (isGameOver == false) {
				// isNewGame is cleared inside initNewGame, so the reset runs once per run even
				// though this check repeats each frame.
				if (scr__GameMaster.isNewGame) {
					this.initNewGame ();
				}

				// Runs every frame but does work only when createLevel or mazeReady is set.
				this.LevelInitiallization (scr__GameMaster.createLevel);

				// Timers advance only while a Player-tagged object exists, and Time.deltaTime is 0
				// while timeScale is 0, so the clock is frozen before spawn and during every
				// pause.
				if (GameObject.FindGameObjectWithTag ("Player")) {
					timeLeft -= 1 * Time.deltaTime;
					usedTime += 1 * Time.deltaTime;
				}

				// Example: with chanceUsed_orbs = 0 and mazeLevel = 3 the price is ceil(1 * 7.5) +
				// 1 = 9; after one orb continue it is ceil(4 * 7.5) + 1 = 31.
				requiredOrbs = Mathf.Ceil(Mathf.Pow (chanceUsed_orbs + 1, 2) * (mazeLevel * 2.5f)) + 1;
				if (FreeOrPlusVersion == 0) {
					requiredOrbs *= 2;
				}

				// Clamp at zero and raise isSaveOrNot, which opens the continue panel in the block
				// below.
				if (timeLeft <= 0) {
					timeLeft = 0;
					isSaveOrNot = true;
				}
			}

			// Runs every frame while the panel is up, so it keeps timeScale at 0 until
			// getPlayerReward or Inspector_NotAcceptChance clears isSaveOrNot.
			if (isSaveOrNot) {
				// Checking activeSelf before the panel is shown makes the sound play only on the
				// first frame of the hold.
				if (this.GUI_SaveOrNotOption.activeSelf == false) {
					this.audioManagerPrefab.GetComponent<scr_AudioManager> ().playSoundFX (8);
				}
				this.GUI_SaveOrNotOption.SetActive (true);
				this.GUI_LoadingScreenPrefab.SetActive (false);
				this.performanceStarsPrefab.SetActive (false);

				// Hide the maze and the player rather than destroying them, so a granted continue
				// can show them again in getPlayerReward.
				if (scr__GameMaster.mazeOriginClone != null) {
					scr__GameMaster.mazeOriginClone.SetActive (false);
				}
				playerClone.SetActive (false);
				if (playerClone.GetComponent<scr_PlayerControl> ().spawnEffectClone != null) {
					playerClone.GetComponent<scr_PlayerControl> ().spawnEffectClone.SetActive (false);
				}
				if (playerClone.GetComponent<scr_PlayerControl> ().hitEffectClone) {
					playerClone.GetComponent<scr_PlayerControl> ().hitEffectClone.SetActive (false);
				}
				this.GUI_Button_Menu.GetComponent<Button> ().interactable = false;
				this.GUI_ControlPad.SetActive (false);
				Time.timeScale = 0;

				// Does nothing until rewardPlayer is set, by an orb purchase in
				// Inspector_AcceptChance or through the reward flag otherwise.
				this.getPlayerReward (scr__GameMaster.rewardPlayer, this.rewardMethod);
			}

			// Raised by Inspector_QuitLevel; this frame saves, destroys the level and drops out of
			// gameplay, and the flags are cleared so it happens once.
			if (isGameOver) {
                fireWorkPrefab.SetActive(true);
				if (playerClone != null) {
					playerClone.GetComponent<Transform> ().rotation = Quaternion.identity;
				}

				// Save before destroying the maze and player.
				dataManager.GetComponent<scr_DataManager> ().Save ();

				Destroy (scr__GameMaster.mazeOriginClone);
				Destroy (playerClone);
				scr__GameMaster.isGameOver = false;
				scr__GameMaster.isGamePlay = false;
				// Camera size for the non-gameplay screens; initNewGame sets the per-type size
				// again.
				CameraPrefab.orthographicSize = 15;
			}
		}
		// Outside gameplay the reward flag means the free-orb video paid out, so it is settled
		// here instead of in getPlayerReward.
		if (!scr__GameMaster.isGamePlay) {
			this.getFreeOrbsReward(scr__GameMaster.rewardPlayer);
		}
	}

	/// <summary>
	/// Escape key routing: decline a pending continue first; otherwise, with the menu hidden, pause
	/// the game or go back to the main menu; with the menu showing, quit the application.
	/// </summary>
	private void quitButtonHandler(bool gamePlay) {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// A pending continue takes priority, and Escape counts as declining it, which ends the
			// run.
			if (scr__GameMaster.isSaveOrNot) {
				Inspector_NotAcceptChance();
			} else if (GUI_Menu.activeSelf == false) {
                fireWorkPrefab.SetActive(false);
                performanceStarsPrefab.SetActive(false);
                GUI_MazeSelection.SetActive (false);
				GUI_GameOver.SetActive (false);
				// In gameplay Escape opens the pause menu; on other screens such as maze selection
				// or game over it returns to the main menu.
				if (gamePlay == true) {
					this.Inspector_Menu ();
				} else {
					// Restore the main menu layout and set timeScale to 1, because game over and
					// the pause leave time stopped or changed.
					this.GUI_Menu.SetActive (true);
					GUI_Button_Play.SetActive (true);
					GUI_Button_QuitLevel.SetActive (false);
					this.GUI_Button_Menu.GetComponent<Button> ().interactable = false;
					this.GUI_Button_Statistic.GetComponent<Button> ().interactable = true; 
					this.GUI_Button_About.GetComponent<Button> ().interactable = true;        
					this.GUI_Button_Setting.GetComponent<Button> ().interactable = true;  
					this.GUI_Button_GooglePlay.GetComponent<Button> ().interactable = true;    
					this.GUI_Button_Unlock.GetComponent<Button> ().interactable = true;   
					Time.timeScale = 1;
					CameraPrefab.GetComponent<Transform>().position = new Vector3 (0, 0, -10);
					CameraPrefab.GetComponent<Transform>().rotation = Quaternion.Euler (0, 0, 0);
					GUI_Statistic.SetActive (false);
					GUI_About.SetActive (false);
					GUI_Setting.SetActive (false);
					GUI_GooglePlay.SetActive (false);
					GUI_Unlock.SetActive (false);
					ButtonSound ();
					scr__GameMaster.sceneTransition.GetComponent<scr_SceneTransition> ().sceneTransition ();
				}
			} else {
				// Escape on the main menu itself exits the application.
				Application.Quit ();
			}
		}
	}

	/// <summary>
	/// Resets all per-run state and applies the settings for mazeType. It leaves timeScale at 0, so
	/// the run starts frozen until Inspector_TapToContinue sets it to 1.
	/// </summary>
	private void initNewGame() {
		// Cleared first so the per-frame check in Update does not repeat the reset.
		scr__GameMaster.isNewGame = false;

		scr__GameMaster.isSaveOrNot = false;
		scr__GameMaster.isJustStart = true;
        scr_TapToContinue.justStarted = true;
		scr__GameMaster.rewardPlayer = false;
		scr__GameMaster.isGameOver = false;
		scr__GameMaster.isRespawn = false;
        scr__GameMaster.mazeLevel = 1;

        scr__GameMaster.remainingTimeAtLevel = 0;
        scr__GameMaster.roomVisited = 0;
		scr__GameMaster.usedTime = 0;
		scr__GameMaster.bonusTime_Performance = 0;
        scr__GameMaster.bonusTime_Fixed = 0;
        scr__GameMaster.bonusTime_Total = 0;
		// Zero the in-game bonus display so a previous run's popup does not carry over.
		scr_inGameStatus.displayBonusTimeDuration = 0;

		scr__GameMaster.chanceUsed_video = 0;
		scr__GameMaster.chanceUsed_orbs = 0;
		scr__GameMaster.isNewHighScore = false;
		// Keeps the first level frozen until the player taps to continue.
		Time.timeScale = 0;
		
		// An unmatched mazeType falls through with camera, timer, gravity and grid left as they
		// were.
		switch (scr__GameMaster.mazeType) {
		case 1:
			CameraPrefab.orthographicSize = 11.05f;
			scr__GameMaster.timeLeft = 12;
			// Written on the prefab, not an instance, so each player instantiated later in
			// setPlayerSpawnLocation gets this gravity.
			playerPrefab.GetComponent<Rigidbody2D> ().gravityScale = 70;
			scr__GameMaster.totalGames += 1;
			scr__GameMaster.mazeSize = 2;
			scr__GameMaster.gx_num = 2;
			scr__GameMaster.gy_num = 2;
			break;
		case 2:
			CameraPrefab.orthographicSize = 12.05f;
			scr__GameMaster.timeLeft = 15;
			playerPrefab.GetComponent<Rigidbody2D> ().gravityScale = 90;
			scr__GameMaster.totalGames_Hexo += 1;
			scr__GameMaster.mazeSize = 2;
			scr__GameMaster.gx_num = 2;
			scr__GameMaster.gy_num = 2;
			break;
		case 3:
			CameraPrefab.orthographicSize = 12.05f;
			scr__GameMaster.timeLeft = 10;
			playerPrefab.GetComponent<Rigidbody2D> ().gravityScale = 70;
			scr__GameMaster.totalGames_Tripo += 1;
			scr__GameMaster.mazeSize = 4;
			scr__GameMaster.gx_num = 3;
			scr__GameMaster.gy_num = 3;
			break;
		}
		// Clear old ad messages and re-enable the free-orbs button, which getFreeOrbsReward
		// disables after a payout.
		GUI_MessageFreeOrbsFailed.GetComponent<Text> ().text = string.Empty;
		this.GUI_Button_FreeOrbs.GetComponent<Button> ().interactable = true;
		// Reset the gravity changer's mobile input so a run does not start with input left over
		// from before.
		this.gravityChangerPrefab.GetComponent<scr_GravityChanger>().mobileInput = 0;
	}

	/// <summary>
	/// Builds the level in two stages: on a createLevel request it reports scores, saves, clears
	/// the old level and instantiates a maze prefab; once mazeReady is true it grades the last
	/// level, spawns the player and wires the camera and gravity changer to it.
	/// </summary>
	private void LevelInitiallization(bool isCreate) {
		if (isCreate) {
			// Achievements and leaderboard are pushed only when Play Games sign-in has succeeded;
			// on every level build they are pushed before the save.
			if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated ()) {
				googlePlay.GetComponent<scr_GooglePlayUpdater> ().GooglePlayAchievement ();
				googlePlay.GetComponent<scr_GooglePlayUpdater> ().GooglePlayLeaderboard ();
			}
			dataManager.GetComponent<scr_DataManager> ().Save ();
			// Destroy the previous maze and player before instantiating the new maze at the
			// origin.
			Destroy (scr__GameMaster.mazeOriginClone);
			Destroy (playerClone);

			switch (scr__GameMaster.mazeType) {
			case 1:
				Instantiate (mazeQuadoPrefab, new Vector2 (0, 0), Quaternion.identity);
				break;
			case 2:
				Instantiate (mazeHexoPrefab, new Vector2 (0, 0), Quaternion.identity);
				break;
			case 3:
				Instantiate (mazeTripoPrefab, new Vector2 (0, 0), Quaternion.identity);
				break;
			}

			// Consumed here so only one maze is built per request.
			scr__GameMaster.createLevel = false;
		}

		// The second stage runs once per level, because mazeReady is cleared at the end of the
		// block.
		if (scr__GameMaster.mazeReady) {
			GUI_LoadingScreenPrefab.SetActive (false);

			// The first level of a run has no previous level to grade, so grading is skipped while
			// isJustStart is true.
			if (isJustStart == false) {
				this.getPlayerLevelPerformance ();	
			}

			this.setPlayerSpawnLocation ();

			// On the first level the player is spawned hidden behind tap-to-continue;
			// Inspector_TapToContinue shows it again.
			if (isJustStart == true) {
				GUI_TapToContinue.SetActive(true);
				playerClone.SetActive (false);
				isJustStart = false;
			}

			// Point the camera follower and gravity changer at the new instance, since the old one
			// was destroyed.
			CameraPrefab.GetComponent<scr_CameraFollow> ().enabled = true;
			CameraPrefab.GetComponent<scr_CameraFollow> ().targetPrefab = playerClone;
			gravityChangerPrefab.GetComponent<scr_GravityChanger> ().playerPrefab = playerClone;
			gravityChangerPrefab.GetComponent<scr_GravityChanger> ().playerTransform = playerClone.GetComponent<Transform>();

			scr__GameMaster.mazeReady = false;
		}
	}

	/// <summary>
	/// Instantiates the player prefab at playerSpawner's x and y and gives the new instance the
	/// gravity changer reference.
	/// </summary>
	private void setPlayerSpawnLocation() {
		float posX = playerSpawner.GetComponent<Transform> ().position.x;
		float posY = playerSpawner.GetComponent<Transform> ().position.y;

		playerClone = Instantiate (playerPrefab, new Vector2 (posX, posY), Quaternion.identity);

		playerClone.GetComponent<scr_PlayerControl> ().gravityChangerPrefab = this.gravityChangerPrefab;
	}

	/// <summary>
	/// Applies a granted continue: charges the chosen method, brings back the hidden maze, player
	/// effects and menu button, refills timeLeft and ends the hold. Without getReward it does
	/// nothing, so Update can call it every frame while the panel is up.
	/// </summary>
	private void getPlayerReward(bool getReward, string type) {
		if (getReward) {
			if (type == "video") {
				scr__GameMaster.chanceUsed_video += 1;
			}
			if (type == "orbs") {
				// The orb price is the requiredOrbs value from this frame, and the price increase
				// only shows on later continues.
				scr__GameMaster.OrbCollected -= requiredOrbs;
				scr__GameMaster.chanceUsed_orbs += 1;
			}

			this.GUI_TapToContinue.SetActive (true);
			this.GUI_SaveOrNotOption.SetActive (false);
			// Unhide the maze that the hold block hid.
			scr__GameMaster.mazeOriginClone.SetActive(true);
			if (playerClone.GetComponent<scr_PlayerControl> ().spawnEffectClone != null) {
				playerClone.GetComponent<scr_PlayerControl> ().spawnEffectClone.SetActive (true);
			}
			if (playerClone.GetComponent<scr_PlayerControl> ().hitEffectClone != null) {
				playerClone.GetComponent<scr_PlayerControl> ().hitEffectClone.SetActive (true);
			}
			this.GUI_Button_Menu.GetComponent<Button> ().interactable = true;

			// A short refill scaled to grid size: with gx_num = 3 and gy_num = 2 it gives 6 * 0.40
			// = 2.4 seconds.
			scr__GameMaster.timeLeft = (gx_num * gy_num) * 0.40f;

			GUI_MessageRewardFailed.GetComponent<Text> ().text = string.Empty;
			// Clearing isSaveOrNot stops Update re-pausing; isRespawn makes
			// Inspector_TapToContinue play the respawn announcer.
			rewardPlayer = false;
			isSaveOrNot = false;
			isRespawn = true;
		}
	}

	/// <summary>
	/// Pays out a free-orb reward outside gameplay. The amount scales with the last mazeLevel, is
	/// shown as a message, and the free-orbs button stays disabled until initNewGame.
	/// </summary>
	private void getFreeOrbsReward(bool getReward) {
		if (getReward) {
			// Integer Random.Range(5, 8) returns 5, 6 or 7, so at mazeLevel 4 the payout is 3 *
			// 5..7 = 15..21 orbs, and at mazeLevel 1 it is always 0.
			int chance = (int)(scr__GameMaster.mazeLevel - 1) * Random.Range (5, 8);
			// From level 20 on, the multiplier is fixed at 19, giving 95..133 orbs.
			if (scr__GameMaster.mazeLevel >= 20) {
				chance = 19 * Random.Range (5, 8);
			}
			GUI_MessageFreeOrbsFailed.GetComponent<Text> ().text = "You got " + chance + " Orbs";
			this.GUI_Button_FreeOrbs.GetComponent<Button> ().interactable = false;

			scr__GameMaster.OrbCollected += chance;

			// Clear the flag so the payout happens once.
			rewardPlayer = false;

			scr__GameMaster.sceneTransition.GetComponent<scr_SceneTransition> ().sceneTransition ();
		}
	}

	/// <summary>
	/// Grades the finished level by bonusTime_Performance / usedTime against thresholds that depend
	/// on mazeType, shows 1 to 5 stars with a matching announcer clip, and zeroes usedTime for the
	/// next level.
	/// </summary>
	private void getPlayerLevelPerformance() {
		if (scr__GameMaster.mazeType == 1) {
			// Example for type 1: a performance bonus of 2.07 s over 1.5 s of play gives 1.38,
			// which clears 1.30 but not 1.40, so 4 stars.
			if (bonusTime_Performance / usedTime >= 1.40f)
			{
				performanceStarsPrefab.GetComponent<scr_PerformanceStars>().showStar(5);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (3);
			}
			else if (bonusTime_Performance / usedTime >= 1.30f)
			{
				performanceStarsPrefab.GetComponent<scr_PerformanceStars>().showStar(4);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (4);
			}
			else if (bonusTime_Performance / usedTime >= 1.20f)
			{
				performanceStarsPrefab.GetComponent<scr_PerformanceStars>().showStar(3);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (5);
			}
			else if (bonusTime_Performance / usedTime >= 1.10f)
			{
				performanceStarsPrefab.GetComponent<scr_PerformanceStars>().showStar(2);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (6);
			}
			else
			{
				performanceStarsPrefab.GetComponent<scr_PerformanceStars>().showStar(1);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (7);
			}
			// Reset so the next level's ratio counts only its own play time.
			usedTime = 0;
		}
		else if (scr__GameMaster.mazeType == 2) {
			// Type 2 thresholds step by 0.15 from 1.15 up to 1.60.
			if (bonusTime_Performance / usedTime >= 1.60f) {
				performanceStarsPrefab.GetComponent<scr_PerformanceStars> ().showStar (5);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (3);
			} else if (bonusTime_Performance / usedTime >= 1.45f) {
				performanceStarsPrefab.GetComponent<scr_PerformanceStars> ().showStar (4);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (4);
			} else if (bonusTime_Performance / usedTime >= 1.30f) {
				performanceStarsPrefab.GetComponent<scr_PerformanceStars> ().showStar (3);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (5);
			} else if (bonusTime_Performance / usedTime >= 1.15f) {
				performanceStarsPrefab.GetComponent<scr_PerformanceStars> ().showStar (2);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (6);
			} else {
				performanceStarsPrefab.GetComponent<scr_PerformanceStars> ().showStar (1);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (7);
			}
			usedTime = 0;
		} else if (scr__GameMaster.mazeType == 3) {
			// Type 3 thresholds step by 0.085 from 1.085 up to 1.34.
			if (bonusTime_Performance / usedTime >= 1.34f) {
				performanceStarsPrefab.GetComponent<scr_PerformanceStars> ().showStar (5);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (3);
			} else if (bonusTime_Performance / usedTime >= 1.255f) {
				performanceStarsPrefab.GetComponent<scr_PerformanceStars> ().showStar (4);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (4);
			} else if (bonusTime_Performance / usedTime >= 1.17f) {
				performanceStarsPrefab.GetComponent<scr_PerformanceStars> ().showStar (3);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (5);
			} else if (bonusTime_Performance / usedTime >= 1.085f) {
				performanceStarsPrefab.GetComponent<scr_PerformanceStars> ().showStar (2);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (6);
			} else {
				performanceStarsPrefab.GetComponent<scr_PerformanceStars> ().showStar (1);
				audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (7);
			}
			usedTime = 0;
		}
	}

	/// <summary>
	/// Opens the leaderboard UI of the active Social platform.
	/// </summary>
	public void Inspector_GoogleLeaderboard() {
		Social.ShowLeaderboardUI ();
	}

	/// <summary>
	/// Returns from the game-over screen to the main menu and restores time and the camera.
	/// </summary>
	public void Inspector_ReturnMenu() {
		fireWorkPrefab.SetActive (false);
		performanceStarsPrefab.SetActive (false);
		GUI_Menu.SetActive (true);
		GUI_GameOver.SetActive (false);
		GUI_Button_Play.SetActive (true);
		GUI_Button_QuitLevel.SetActive (false);
		GUI_Button_Statistic.GetComponent<Button> ().interactable = true; 
		GUI_Button_About.GetComponent<Button> ().interactable = true;        
		GUI_Button_Setting.GetComponent<Button> ().interactable = true;  
		GUI_Button_GooglePlay.GetComponent<Button> ().interactable = true;    
		GUI_Button_Unlock.GetComponent<Button> ().interactable = true;   
		Time.timeScale = 1;
		CameraPrefab.GetComponent<Transform>().position = new Vector3 (0, 0, -10);
		CameraPrefab.GetComponent<Transform>().rotation = Quaternion.Euler (0, 0, 0);

		ButtonSound ();
		scr__GameMaster.sceneTransition.GetComponent<scr_SceneTransition> ().sceneTransition ();
	}

	/// <summary>
	/// Moves from the main menu to maze selection, disabling the side-menu buttons while the
	/// selection is open.
	/// </summary>
	public void Inspector_PlayGame() {
		GUI_MessageRewardFailed.GetComponent<Text> ().text = string.Empty;
		GUI_MessageFreeOrbsFailed.GetComponent<Text> ().text = string.Empty;
		this.GUI_Button_Menu.GetComponent<Button> ().interactable = false;
		this.GUI_Button_Statistic.GetComponent<Button> ().interactable = false; 
		this.GUI_Button_About.GetComponent<Button> ().interactable = false;        
		this.GUI_Button_Setting.GetComponent<Button> ().interactable = false;  
		this.GUI_Button_GooglePlay.GetComponent<Button> ().interactable = false;    
		this.GUI_Button_Unlock.GetComponent<Button> ().interactable = false;  
		GUI_MazeSelection.SetActive (true);
		GUI_Menu.SetActive(false);
		ButtonSound ();
		scr__GameMaster.sceneTransition.GetComponent<scr_SceneTransition> ().sceneTransition ();
	}

	/// <summary>
	/// Button handler for a maze choice. It sets the three gameplay flags together so the next
	/// Update runs initNewGame and then builds the first maze.
	/// </summary>
	public void Inspector_MazeSelection(int mazeSelect) {
		scr__GameMaster.isGamePlay = true;
		scr__GameMaster.isNewGame = true;		
		scr__GameMaster.createLevel = true;
		scr__GameMaster.mazeType = mazeSelect;
		performanceStarsPrefab.SetActive (true);
		GUI_MessageRewardFailed.GetComponent<Text> ().text = string.Empty;
		this.GUI_Button_Menu.GetComponent<Button> ().interactable = true;
		GUI_MazeSelection.SetActive (false);
		ButtonSound ();
		scr__GameMaster.sceneTransition.GetComponent<scr_SceneTransition> ().sceneTransition ();
	}

	/// <summary>
	/// Opens the menu. During gameplay it first pauses the level by dimming sprites, muting audio,
	/// hiding effects and the finish line, and setting timeScale to 0; otherwise it just switches
	/// the menu panels.
	/// </summary>
	public void Inspector_Menu() {
		if (scr__GameMaster.isGamePlay) {
			this.GUI_LoadingScreenPrefab.SetActive (false);
			this.performanceStarsPrefab.SetActive (false);
			GUI_TapToContinue.SetActive (false);
			GUI_Button_Resume.SetActive (true);
			GUI_Button_Play.SetActive (false);
			GUI_Button_QuitLevel.SetActive (true);
			this.GUI_ControlPad.SetActive (false);

			if (playerClone != null) {
				// Alpha 0.15 dims the player behind the menu; Inspector_ResumeGame sets it back to
				// 1.
				playerClone.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.15f);
				playerClone.GetComponent<AudioSource>().mute = true;
			}
			audioManager.GetComponent<AudioSource>().mute = true;
			if (finishLine != null) {
				finishLine.SetActive (false);
			}

			// Every Maze-tagged object that has a SpriteRenderer is dimmed the same way.
			GameObject[] mazeObject = GameObject.FindGameObjectsWithTag ("Maze");
			foreach (GameObject mazeSystem in mazeObject) {
				SpriteRenderer mazeSprite = mazeSystem.GetComponent<SpriteRenderer> ();
				if (mazeSprite != null) {
					mazeSprite.color = new Color (1, 1, 1, 0.15f);
				}
			}

			if (playerClone != null) {
				if (playerClone.GetComponent<scr_PlayerControl> ().spawnEffectClone != null) {
					playerClone.GetComponent<scr_PlayerControl> ().spawnEffectClone.SetActive (false);
				}
				if (playerClone.GetComponent<scr_PlayerControl> ().hitEffectClone != null) {
					playerClone.GetComponent<scr_PlayerControl> ().hitEffectClone.SetActive (false);
				}
				playerClone.GetComponent<scr_PlayerControl> ().slidingEffectPrefab.SetActive (false);
			}
			// Stops the level clock, since Update's timers use Time.deltaTime.
			Time.timeScale = 0;
		}
		this.GUI_Button_Menu.GetComponent<Button> ().interactable = false;
		this.GUI_Button_Statistic.GetComponent<Button> ().interactable = true; 
		this.GUI_Button_About.GetComponent<Button> ().interactable = true;        
		this.GUI_Button_Setting.GetComponent<Button> ().interactable = true;  
		this.GUI_Button_GooglePlay.GetComponent<Button> ().interactable = true;    
		this.GUI_Button_Unlock.GetComponent<Button> ().interactable = true; 
		GUI_Menu.SetActive(true);
		GUI_Statistic.SetActive (false);
		GUI_About.SetActive (false);
		GUI_Setting.SetActive (false);
		GUI_GooglePlay.SetActive (false);
		GUI_Unlock.SetActive (false);
		ButtonSound ();
		scr__GameMaster.sceneTransition.GetComponent<scr_SceneTransition> ().sceneTransition ();
	}

	/// <summary>
	/// Restores the level view from the pause menu but leaves timeScale at 0 and audio muted; play
	/// only continues after Inspector_TapToContinue.
	/// </summary>
	public void Inspector_ResumeGame() {
		this.performanceStarsPrefab.SetActive (true);
		this.GUI_Button_Menu.GetComponent<Button> ().interactable = true;
		this.GUI_Button_Statistic.GetComponent<Button> ().interactable = false; 
		this.GUI_Button_About.GetComponent<Button> ().interactable = false;        
		this.GUI_Button_Setting.GetComponent<Button> ().interactable = false;  
		this.GUI_Button_GooglePlay.GetComponent<Button> ().interactable = false;    
		this.GUI_Button_Unlock.GetComponent<Button> ().interactable = false; 
		GUI_Menu.SetActive(false);
		GUI_TapToContinue.SetActive(true);
		GUI_Button_Resume.SetActive(false);
		GUI_Button_Play.SetActive(true);
		GUI_Button_QuitLevel.SetActive(false);

		if (playerClone != null) {
			playerClone.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
		}
		if (finishLine != null) {
			finishLine.SetActive (true);
		}

		GameObject[] mazeObject = GameObject.FindGameObjectsWithTag ("Maze");
		foreach (GameObject mazeSystem in mazeObject) {
			SpriteRenderer mazeSprite = mazeSystem.GetComponent<SpriteRenderer> ();
			if (mazeSprite != null) {
				// Maze sprites come back at alpha 0.75, while the player goes back to full
				// opacity.
				mazeSprite.color = new Color (1, 1, 1, 0.75f);
			}
		}

		if (playerClone != null) {
			if (playerClone.GetComponent<scr_PlayerControl> ().spawnEffectClone != null) {
				playerClone.GetComponent<scr_PlayerControl> ().spawnEffectClone.SetActive (true);
			}
			if (playerClone.GetComponent<scr_PlayerControl> ().hitEffectClone != null) {
				playerClone.GetComponent<scr_PlayerControl> ().hitEffectClone.SetActive (true);
			}
			playerClone.GetComponent<scr_PlayerControl> ().slidingEffectPrefab.SetActive (true);
		}
		ButtonSound ();
		scr__GameMaster.sceneTransition.GetComponent<scr_SceneTransition> ().sceneTransition ();
	}

	/// <summary>
	/// The Show handlers each enable every side-menu button except their own and show only their
	/// own panel.
	/// </summary>
	public void Inspector_ShowStatistic() {
		this.GUI_Button_Menu.GetComponent<Button> ().interactable = true;
		this.GUI_Button_About.GetComponent<Button> ().interactable = true;        
		this.GUI_Button_Setting.GetComponent<Button> ().interactable = true;  
		this.GUI_Button_GooglePlay.GetComponent<Button> ().interactable = true;    
		this.GUI_Button_Unlock.GetComponent<Button> ().interactable = true; 
		this.GUI_Button_Statistic.GetComponent<Button> ().interactable = false; 
		GUI_Menu.SetActive(false);
		GUI_About.SetActive (false);
		GUI_Setting.SetActive (false);
		GUI_GooglePlay.SetActive (false);
		GUI_Unlock.SetActive (false);
		GUI_Statistic.SetActive(true);
		ButtonSound ();
		scr__GameMaster.sceneTransition.GetComponent<scr_SceneTransition> ().sceneTransition ();
	}

	public void Inspector_ShowAbout() {
		this.GUI_Button_Menu.GetComponent<Button> ().interactable = true;
		this.GUI_Button_Statistic.GetComponent<Button> ().interactable = true; 
		this.GUI_Button_Setting.GetComponent<Button> ().interactable = true;  
		this.GUI_Button_GooglePlay.GetComponent<Button> ().interactable = true;    
		this.GUI_Button_Unlock.GetComponent<Button> ().interactable = true; 
		this.GUI_Button_About.GetComponent<Button> ().interactable = false;       
		GUI_Menu.SetActive(false);
		GUI_Statistic.SetActive (false);
		GUI_Setting.SetActive (false);
		GUI_GooglePlay.SetActive (false);
		GUI_Unlock.SetActive (false);
		GUI_About.SetActive(true);
		ButtonSound ();
		scr__GameMaster.sceneTransition.GetComponent<scr_SceneTransition> ().sceneTransition ();
	}

	public void Inspector_ShowSetting() {
		this.GUI_Button_Menu.GetComponent<Button> ().interactable = true;
		this.GUI_Button_Statistic.GetComponent<Button> ().interactable = true; 
		this.GUI_Button_About.GetComponent<Button> ().interactable = true;        
		this.GUI_Button_GooglePlay.GetComponent<Button> ().interactable = true;    
		this.GUI_Button_Unlock.GetComponent<Button> ().interactable = true; 
		this.GUI_Button_Setting.GetComponent<Button> ().interactable = false; 
		GUI_Menu.SetActive(false);
		GUI_Statistic.SetActive (false);
		GUI_About.SetActive (false);
		GUI_GooglePlay.SetActive (false);
		GUI_Unlock.SetActive (false);
		GUI_Setting.SetActive(true);
		ButtonSound ();
		scr__GameMaster.sceneTransition.GetComponent<scr_SceneTransition> ().sceneTransition ();
	}

	public void Inspector_ShowGooglePlay() {
		this.GUI_Button_Menu.GetComponent<Button> ().interactable = true;
		this.GUI_Button_Statistic.GetComponent<Button> ().interactable = true; 
		this.GUI_Button_About.GetComponent<Button> ().interactable = true;        
		this.GUI_Button_Setting.GetComponent<Button> ().interactable = true;  
		this.GUI_Button_Unlock.GetComponent<Button> ().interactable = true; 
		this.GUI_Button_GooglePlay.GetComponent<Button> ().interactable = false;    
		GUI_Menu.SetActive(false);
		GUI_Statistic.SetActive (false);
		GUI_About.SetActive (false);
		GUI_Setting.SetActive (false);
		GUI_Unlock.SetActive (false);
		GUI_GooglePlay.SetActive(true);
		ButtonSound ();
		scr__GameMaster.sceneTransition.GetComponent<scr_SceneTransition> ().sceneTransition ();
	}

	public void Inspector_ShowUnlock() {
		this.GUI_Button_Menu.GetComponent<Button> ().interactable = true;
		this.GUI_Button_Statistic.GetComponent<Button> ().interactable = true; 
		this.GUI_Button_About.GetComponent<Button> ().interactable = true;        
		this.GUI_Button_Setting.GetComponent<Button> ().interactable = true;  
		this.GUI_Button_GooglePlay.GetComponent<Button> ().interactable = true;    
		this.GUI_Button_Unlock.GetComponent<Button> ().interactable = false; 
		GUI_Menu.SetActive(false);
		GUI_Statistic.SetActive (false);
		GUI_About.SetActive (false);
		GUI_Setting.SetActive (false);
		GUI_GooglePlay.SetActive (false);
		GUI_Unlock.SetActive(true);
		ButtonSound ();
		scr__GameMaster.sceneTransition.GetComponent<scr_SceneTransition> ().sceneTransition ();
	}

	/// <summary>
	/// Starts or continues play: sets timeScale to 1, shows the control pad, unmutes audio and
	/// clears gravity input.
	/// </summary>
	public void Inspector_TapToContinue() {
		Time.timeScale = 1;
		this.GUI_ControlPad.SetActive (true);
		this.performanceStarsPrefab.SetActive (true);
		GUI_TapToContinue.SetActive(false);
		audioManager.GetComponent<AudioSource>().mute = false;

		if (playerClone != null) {
			playerClone.GetComponent<AudioSource> ().mute = false;
			// The player is inactive only after a first spawn or a continue; in that case it is
			// re-enabled with a spawn effect and an announcer clip.
			if (playerClone.activeSelf == false) {
				playerClone.SetActive (true);
				playerClone.GetComponent<scr_PlayerControl> ().createSpanwEffect = true;

				// A continue plays announcer 2 and clears isRespawn; a fresh start plays announcer
				// 1.
				if (scr__GameMaster.isRespawn) {
					scr__GameMaster.isRespawn = false;
					audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (2);
				} else {
					audioManagerPrefab.GetComponent<scr_AudioManager> ().playAnnouncer (1);
				}
			}
		}
		this.gravityChangerPrefab.GetComponent<scr_GravityChanger>().mobileInput = 0;
	}

	/// <summary>
	/// Goes back to maze selection through Inspector_PlayGame and also closes the game-over screen.
	/// </summary>
	public void Inspector_RestartGame() {
		this.Inspector_PlayGame ();
        fireWorkPrefab.SetActive(false);
        GUI_GameOver.SetActive (false);
		this.GUI_Button_Statistic.GetComponent<Button> ().interactable = false; 
		this.GUI_Button_About.GetComponent<Button> ().interactable = false;        
		this.GUI_Button_Setting.GetComponent<Button> ().interactable = false;  
		this.GUI_Button_GooglePlay.GetComponent<Button> ().interactable = false;    
		this.GUI_Button_Unlock.GetComponent<Button> ().interactable = false;  
	}

	/// <summary>
	/// Requests a rewarded video; the message below is chosen by rewardPlayer as it stands right
	/// after the request.
	/// </summary>
	public void Inspector_FreeOrbs() {
		adManager.GetComponent<scr_AdManager> ().ShowAd ("rewardedVideoZone");
		this.VideoErrorMessage ();
		ButtonSound ();
	}

	/// <summary>
	/// Ends the run: isGameOver makes the next Update save and destroy the level. timeScale is set
	/// to 1 so the game-over screen runs unpaused.
	/// </summary>
	public void Inspector_QuitLevel() {
		scr__GameMaster.isGameOver = true;
        fireWorkPrefab.SetActive(true);
        Time.timeScale = 1;
		GUI_GameOver.SetActive(true);
		GUI_Button_Resume.SetActive(false);
		this.GUI_ControlPad.SetActive (false);
        this.GUI_Menu.SetActive (false);
		this.GUI_Button_Menu.GetComponent<Button> ().interactable = false;
		this.GUI_Button_Statistic.GetComponent<Button> ().interactable = false; 
		this.GUI_Button_About.GetComponent<Button> ().interactable = false;        
		this.GUI_Button_Setting.GetComponent<Button> ().interactable = false;  
		this.GUI_Button_GooglePlay.GetComponent<Button> ().interactable = false;    
		this.GUI_Button_Unlock.GetComponent<Button> ().interactable = false; 
        audioManagerPrefab.GetComponent<scr_AudioManager>().playSoundFX(5);
        scr__GameMaster.sceneTransition.GetComponent<scr_SceneTransition> ().sceneTransition ();
	}

	/// <summary>
	/// Answers the continue panel. Video asks for an ad while chanceUsed_video is 0, 1 or 2,
	/// allowing up to three video continues per run. Orbs grant the continue directly when the
	/// balance covers requiredOrbs; the next Update then charges it in getPlayerReward.
	/// </summary>
	public void Inspector_AcceptChance(string type) {
		this.rewardMethod = type;
		if (type == "video") {
			if (scr__GameMaster.chanceUsed_video <= 2) {
				adManager.GetComponent<scr_AdManager> ().ShowAd ("rewardedVideoZone");
			}
			this.VideoErrorMessage ();
		} else if (type == "orbs" && scr__GameMaster.OrbCollected >= requiredOrbs) {
			// With too few orbs nothing is granted and the panel stays up.
			scr__GameMaster.rewardPlayer = true;
		}
		scr__GameMaster.sceneTransition.GetComponent<scr_SceneTransition> ().sceneTransition ();
		this.ButtonSound ();
	}

	/// <summary>
	/// Declines the continue. isSaveOrNot is cleared first, because otherwise Update's hold block
	/// would set timeScale back to 0 every frame after Inspector_QuitLevel sets it to 1.
	/// </summary>
	public void Inspector_NotAcceptChance() {
		scr__GameMaster.isSaveOrNot = false;
		GUI_SaveOrNotOption.SetActive(false);
		this.Inspector_QuitLevel ();
	}

	public void Inspector_URLFacebook() {
		Application.OpenURL ("https://www.facebook.com/garvedex");
	}

	public void Inspector_URLRateUs() {
		// The market: scheme opens the listing in the Android store app; Inspector_ViewStore opens
		// the same listing.
		Application.OpenURL ("market://details?id=com.Garvedex.KeedoPlus");
	}

	public void Inspector_ViewStore() {
		Application.OpenURL ("market://details?id=com.Garvedex.KeedoPlus");
	}

	/// <summary>
	/// Shows failure messages when no reward has been granted yet and then calls
	/// Advertisement.Initialize again with gameID; when rewardPlayer is already true it clears both
	/// messages.
	/// </summary>
	private void VideoErrorMessage() {
		if (scr__GameMaster.rewardPlayer == false) {
			GUI_MessageRewardFailed.GetComponent<Text> ().text = "Sorry, The Video is Failed to Load.\nPlease Check Your Internet Connection";
			GUI_MessageFreeOrbsFailed.GetComponent<Text> ().text = "Please Check Your Internet Connection";
			Advertisement.Initialize (gameID, true);
		} else {
			GUI_MessageRewardFailed.GetComponent<Text> ().text = string.Empty;
			GUI_MessageFreeOrbsFailed.GetComponent<Text> ().text = string.Empty;
		}
	}

	/// <summary>
	/// Plays the button sound. If time is stopped, it sets timeScale to 1 just for the call and
	/// then back to 0, so the pause state is the same before and after.
	/// </summary>
	private void ButtonSound() {
		if (Time.timeScale == 0) {
			Time.timeScale = 1;
			audioManagerPrefab.GetComponent<scr_AudioManager> ().playSoundFX (4);
			Time.timeScale = 0;
		} else {
			audioManagerPrefab.GetComponent<scr_AudioManager> ().playSoundFX (4);	
		}
	}

	/// <summary>
	/// Grows the grid one axis at a time: an even mazeSize adds a column to gx_num, an odd one adds
	/// a row to gy_num. Example from 2, 2 with mazeSize 2: gx_num becomes 3 (size 3), then gy_num
	/// becomes 3 (size 4).
	/// </summary>
	public static void increaseMazeSize() {
		if (scr__GameMaster.mazeSize % 2 == 0) {
			gx_num += 1;
		} else {
			gy_num += 1;
		}
		scr__GameMaster.mazeSize += 1;
	}

    /// <summary>
    /// Ends a level's clock: records the remaining time, turns roomVisited into a per-type
    /// performance bonus, adds it plus bonusTime_Fixed to timeLeft and starts a 5-second bonus
    /// display.
    /// </summary>
    public static void getBonusTime()
    {
        remainingTimeAtLevel = timeLeft;
        switch (mazeType)
        {
            case 1:
                // Example: type 1 with 10 rooms gives 10 * 0.175 + 0.32 = 2.07 s; type 2 with 10
                // rooms gives 2.75 s.
                bonusTime_Performance = (roomVisited * 0.175f) + 0.32f;
                break;
            case 2:
                bonusTime_Performance = (roomVisited * 0.275f);
                break;
            case 3:
                bonusTime_Performance = (roomVisited * 0.13f);
                break;
        }
        // bonusTime_Total is cleared again at the end, so bonusTime_Display is the value that
        // keeps this level's total.
        bonusTime_Total = bonusTime_Performance + bonusTime_Fixed;
        timeLeft += bonusTime_Total;
        bonusTime_Display = bonusTime_Total;
        scr_inGameStatus.displayBonusTimeDuration = 5.0f;
        // Reset the room count for the next level, but leave bonusTime_Performance in place for
        // getPlayerLevelPerformance.
        roomVisited = 0;
        bonusTime_Total = 0;
    }

	/// <summary>
	/// Z, or a touchInput of "skip", advances a level: it shows the loading screen and runs Delay
	/// 0.1 s later. X adds 20 s, C removes 10 s, and V adds 20 orbs.
	/// </summary>
	public void CheatMove(string touchInput) {
		if (Input.GetKeyDown (KeyCode.Z) || touchInput == "skip") {
			GUI_LoadingScreenPrefab.SetActive (true);
			Invoke ("Delay", 0.1F);
		} 

		if (Input.GetKeyDown (KeyCode.X)) {
			timeLeft += 20;
		}

		if (Input.GetKeyDown (KeyCode.C)) {
			timeLeft -= 10;
		} 
		if (Input.GetKeyDown (KeyCode.V)) {
			OrbCollected += 20;
		} 
	}

	/// <summary>
	/// Advances one level: grows the grid, raises mazeLevel, requests a rebuild and then applies
	/// the level's bonus time. Update builds the new maze on its next pass.
	/// </summary>
	void Delay() {
		scr__GameMaster.increaseMazeSize ();
		scr__GameMaster.mazeLevel += 1;

		scr__GameMaster.createLevel = true;
		getBonusTime ();
	}
}
