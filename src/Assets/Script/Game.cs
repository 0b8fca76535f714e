/*
 * Runs a falling-ball chain puzzle as one MonoBehaviour whose state is mostly static. Start loads
 * prefabs, stage tables and saved data, and Update then dispatches on the static scene value.
 * During play, Update_Generate drops ninja and bomb balls tagged Falls. Update_Cursor turns a
 * released drag of at least three chain-selected balls into a queue in hitStack, and Update_Hit
 * pops that queue about every 0.1 seconds while ToStill briefly sleeps the physics. The To…
 * methods change scenes by setting scene, subScene or beforeScene and resetting the shared
 * sceneCount timer that each Update_… method counts up, while hint flags and high scores persist
 * through PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour {
	/// <summary>
	/// Start reads a MyCanvas component from each of these four inspector-assigned objects, so all
	/// of them must be set before the scene starts.
	/// </summary>
	public GameObject	TitleCanvas;
	public GameObject	PlayCanvas;
	public GameObject	PauseCanvas;
	public GameObject	ResultCanvas;
	/// <summary>
	/// Music track ids passed to Music.Set, Play and Stop; SetMusic registers both TITLE and BGM.
	/// </summary>
	public enum BGM {
		TITLE			= 0
		,BGM
		,MAX

	}
	/// <summary>
	/// These values serve two roles: as the main state in scene, and as the phase in subScene,
	/// where the title uses WAIT_INTRO, INTRO and ADVERTISE and game over runs STOP, SLOW, WAIT,
	/// DISP_COIN, DISP_LEVEL, DISP_SCORE, NEW_RECORD, ECHO and FIN.
	/// </summary>
	public enum SCENE {
	     TITLE
		,GAME
		,GAMEOVER
		,STILL
		,PAUSE
		,HINT
		,HELP
		,QUIT
		,WAIT_INTRO
		,INTRO
		,ADVERTISE
		,STOP
		,SLOW
		,WAIT
		,DISP_COIN
		,DISP_LEVEL
		,DISP_SCORE
		,NEW_RECORD
		,ECHO
		,FIN
	}
	/// <summary>
	/// Each value indexes flgHint and names the saved key "Hint n" by its number, so inserting or
	/// reordering values before MAX changes which saved flag a hint reads back.
	/// </summary>
	public enum Hint {
		 BOMB
		,BOMB_TIME
		,BOMB_TOUCH
		,CANT_KILL
		,COIN
		,THROUGH
		,EDGE
		,HEAD
		,LEVEL_UP
		,NINJA
		,SWAP
		,MAX
	}
	/// <summary>
	/// Counting from CHAIN_SELECT = 0, COMBO is 27; ComboReset and SetSound use COMBO + 0 to COMBO
	/// + 3, which is 27 to 30, and MAX = 31 keeps those slots below it.
	/// </summary>
	public enum SE {
		 CHAIN_SELECT
		,CHAIN_ITEM
		,ERASURE
		,SWAP
		,BUMP
		,GAME_OVER
		,GAME_OVER_START
		,GAME_OVER_START_BEEP
		,SLASH
		,ENEMY_DEAD
		,ENEMY_DEAD_HEAD
		,EXPLOSION
		,HEAL
		,HIGH_SCORE
		,ESCAPE_BOMB
		,DAMAGE_BY_SWORD
		,DAMAGE_BY_SHURIKEN
		,COIN_SMALL
		,COIN_MIDDLE
		,COIN_LARGE
		,TITLE_CALL
		,START
		,EXPLODE_BOMB
		,RESULT_COIN_LEVEL
		,RESULT_SCORE
		,BOMB_COUNT
		,FUZZ
		,COMBO

		,MAX = 31

	};

	public static string publishSite = "GOOGLE PLAY";
	public static string appleId = "YOUR_APPLE_APP_ID";
	public static string bundleId = "com.example.ninja";
	public static string ASIN = "";
	/// <summary>
	/// Shown after "ver" in the title of the dialog opened by ToTorvirioMenu.
	/// </summary>
	const string	version 	= "1.00";
	public const string SHORT_URL_ANDROID = "http://short.example/android";
    public const string SHORT_URL_IOS = "http://short.example/ios";
    public const string SHORT_URL_IOS_ENG = "http://short.example/ios-en";
	const string LEADERBOARD_EASY = "YOUR_LEADERBOARD_ID_EASY";
	const string LEADERBOARD_NORMAL = "YOUR_LEADERBOARD_ID_NORMAL";
	const string LEADERBOARD_HARD = "YOUR_LEADERBOARD_ID_HARD";
	/// <summary>
	/// Indexed by difficulty (0 to 2) when reporting scores and opening the leaderboard, so its
	/// order must match startLevel, highScore and difficultyName.
	/// </summary>
	static string[] LEADERBOARD = new string[3] {LEADERBOARD_EASY, LEADERBOARD_NORMAL, LEADERBOARD_HARD};
	const string ACHIEVEMENT_LEVEL_03 = "YOUR_ACHIEVEMENT_ID_LEVEL_03";
	const string ACHIEVEMENT_LEVEL_04 = "YOUR_ACHIEVEMENT_ID_LEVEL_04";
	const string ACHIEVEMENT_LEVEL_05 = "YOUR_ACHIEVEMENT_ID_LEVEL_05";
	const string ACHIEVEMENT_LEVEL_06 = "YOUR_ACHIEVEMENT_ID_LEVEL_06";
	const string ACHIEVEMENT_LEVEL_07 = "YOUR_ACHIEVEMENT_ID_LEVEL_07";
	const string ACHIEVEMENT_LEVEL_08 = "YOUR_ACHIEVEMENT_ID_LEVEL_08";
	const string ACHIEVEMENT_LEVEL_09 = "YOUR_ACHIEVEMENT_ID_LEVEL_09";
	const string ACHIEVEMENT_LEVEL_10 = "YOUR_ACHIEVEMENT_ID_LEVEL_10";
	/// <summary>
	/// Indexed by lvl - MIN_LEVEL in LevelChange, so levels 3 to 10 map to entries 0 to 7; reaching
	/// level 7, for example, reports entry 4.
	/// </summary>
	static string[] ACHIEVEMENT = new string[8] {ACHIEVEMENT_LEVEL_03, ACHIEVEMENT_LEVEL_04, ACHIEVEMENT_LEVEL_05, ACHIEVEMENT_LEVEL_06, ACHIEVEMENT_LEVEL_07, ACHIEVEMENT_LEVEL_08, ACHIEVEMENT_LEVEL_09, ACHIEVEMENT_LEVEL_10};

	/// <summary>
	/// Looked up on the "Ads" object at the end of Start; ToTitle, ToHelp and ToGameStart all call
	/// it, so it is set before the warm-up frames in Update open the title.
	/// </summary>
	public static MyAdMob	advertise;
	/// <summary>
	/// World-space rectangle covering the camera view, recomputed by Start_Camera on each warm-up
	/// frame.
	/// </summary>
	public static Rect screenArea;
	static MyCanvas	canvasTitle;
	static MyCanvas	canvasPlay;
	static MyCanvas canvasPause;
	static MyCanvas	canvasResult;
	/// <summary>
	/// Update polls each corner button through CallEveryFrame, and the dialog code calls Push and
	/// Release on the button that opened or closed a dialog.
	/// </summary>
	static CornerButton	quitButton;
	static CornerButton moaiButton;
	static CornerButton menuButton;
	static CornerButton helpButton;
	static Indicator indicatorTap;
	static GameObject   objCursor;
    /// <summary>
    /// Update uses the first five frames only to refresh screenArea, and calls ToTitle on the
    /// fifth.
    /// </summary>
    static int warmUpFrame = 5;

    /// <summary>
    /// scene selects which Update_… method runs; subScene is the phase inside TITLE or GAMEOVER;
    /// beforeScene is where HINT and HELP return to.
    /// </summary>
    public static SCENE scene    = SCENE.GAME;
    public static SCENE subScene = SCENE.GAME;
	public static SCENE beforeScene = SCENE.GAME;
    /// <summary>
    /// Shared timer for the current scene or phase; each transition that relies on it resets it to
    /// zero.
    /// </summary>
    static float 	sceneCount 	= 0.0f;
    static float 	quitCount 	= 0.0f;
	static Vector2  tapStartPos;
	/// <summary>
	/// Balls in the current drag; it is replaced by an empty array on each press and read on
	/// release to clear markers and queue hits.
	/// </summary>
	public static GameObject[]	selectOrder;
	/// <summary>
	/// Queue of locked-on balls waiting to react: AddHitStack appends to the end, Update_Hit
	/// removes from the front and sets the field to null once the last one is taken.
	/// </summary>
	public static GameObject[]	hitStack;
	public static bool		 	IsPause 	= false;
	/// <summary>
	/// Set to 0.25 when a hint is dismissed or play continues from pause.
	/// </summary>
	public static float			touchLock 	= 0.0f;

	/// <summary>
	/// [0] carries the start and rank-up banner, [1] the level introduction and the hint balloons;
	/// ToTitle and the game-over WAIT phase disable all three together.
	/// </summary>
	static Signboard[]		scrSignboard = new Signboard[3];
	static Signboard[]		scrDecal = new Signboard[1];

	public static bool	IsTouch	= false;

	public static Ball.COLOR cursorColor = Ball.COLOR.NON;

	static GameObject objField;
	static GameObject objBG;
	/// <summary>
	/// Seconds since the last spawn attempt; unlike most state here it is an instance field.
	/// </summary>
	float            countNext 	= 0;
	/// <summary>
	/// Countdown to the next queued hit; starting at -1 lets the first queued ball react on the
	/// first check.
	/// </summary>
	static float     hitCount  	= -1;
	/// <summary>
	/// -1 means a fresh random size is drawn; any other value is a size whose spawn was blocked by
	/// overlap, retried on the next frame.
	/// </summary>
	static float     nextSize  	= 0;
	/// <summary>
	/// 0 to 2, set by ToGameStart; indexes startLevel, highScore, LEADERBOARD and difficultyName.
	/// </summary>
	static int       difficulty = 0;

	/// <summary>
	/// Color count for the current stage; spawned colors are drawn from 0 to nowColors - 1.
	/// </summary>
	static int nowColors;
	/// <summary>
	/// Indexed [row, part] with one row per ninjaName entry and parts Base, Eye, Face, Fur, Dead in
	/// that order.
	/// </summary>
	public static Material[ , ] PfMatNinja;
	static Text txtCoins;

	/// <summary>
	/// comboCount counts down in Update_Generate and ComboReset fires when it reaches zero; ComboUp
	/// refills it to COMBO_INTERVAL on each hit.
	/// </summary>
	public static int combo			= 0;
	public static float comboCount	= 0f;

	//Title
	static GameObject[] objBG_Title = new GameObject[2];
	/// <summary>
	/// Renderers whose texture offsets Update_Title scrolls.
	/// </summary>
	static Renderer[]   cmpBG_Title = new Renderer[2];
	/// <summary>
	/// Made interactable only when CheckHinted finds a seen hint, and disabled again right after
	/// InitHint clears them.
	/// </summary>
	static Button		buttonTitleSetting;
	/// <summary>
	/// ninjaName, ninjaEyeRange and ninjaColor are parallel ten-entry arrays; ninjaName also names
	/// the material folders that MakeResourceCache loads into PfMatNinja.
	/// </summary>
	public static string[] ninjaName     = new string[10] { "Red", "Green", "Blue", "Yellow", "Purple", "Pink", "Skyblue", "White", "Black", "Orange" };
	public static float[] ninjaEyeRange = new float[10] { 0.04f, 0.07f, 0.07f, 0.07f, 0.06f, 0.07f, 0.07f, 0.06f, 0.05f, 0.07f };
	public static Color[] ninjaColor = new Color[10] {
		new Color(1.00f, 0.00f, 0.00f),
		new Color(0.00f, 1.00f, 0.00f),
		new Color(0.00f, 0.00f, 1.00f),
		new Color(1.00f, 1.00f, 0.25f),
		new Color(1.00f, 0.00f, 1.00f),
		new Color(1.00f, 0.75f, 1.00f),
		new Color(0.00f, 1.00f, 1.00f),
		new Color(1.00f, 1.00f, 1.00f),
		new Color(0.00f, 0.00f, 0.00f),
		new Color(1.00f, 0.50f, 0.25f)
	};

	//Result
	static Text		textResultCoin;
	static Text		textResultLevel;
	static Text		textResultScore;
	static RawImage	rawResultNew;
	static Button	buttonResultBack;
	static Button	buttonResultLeaderboard;
	static Button	buttonResultVideo;
	static Button	buttonResultShare;

	//Stage
	public struct dataStage {
		public int	 colors;
		public float rateHead;
		public float rateBomb;
		public int   maxBomb;
		public string Title;
	}
	/// <summary>
	/// Indexed by level - MIN_LEVEL and filled by DataSet.
	/// </summary>
	public static dataStage[] stage = new dataStage[MAX_STAGE];
	/// <summary>
	/// Lowest level LevelChange accepts, and the offset from a level to its stage and achievement
	/// index.
	/// </summary>
	const int MIN_LEVEL = 3;
	/// <summary>
	/// CoinsDisp clamps the coin total to this value.
	/// </summary>
	const int MAX_COINS = 199999999;
	public  const int MAX_LEVEL = 1500;
	const float VANISH_STOP_TIME  = 0.5f;
	/// <summary>
	/// Seconds between reactions of queued balls in Update_Hit.
	/// </summary>
	const float HIT_INTERAVL = 0.1f;
	/// <summary>
	/// Height at which Update_Generate spawns balls.
	/// </summary>
	const float GENERATE_POS_Y   = 13.0f;
	const int   LIMIT_UNDER_GENERATE = 2;
	public const float OVERFLOW_LINE = 10.0f;
	/// <summary>
	/// Minimum seconds between spawns, applied only once ten or more balls are on the field.
	/// </summary>
	const float DROP_INTERVAL = 0.01f;
	/// <summary>
	/// Seconds spent at a level before Update_Generate calls LevelChange(level + 1).
	/// </summary>
	const float MAX_LEVEL_TIME = 30.0f;
	/// <summary>
	/// Seconds after a hit within which another hit keeps the combo going.
	/// </summary>
	const float COMBO_INTERVAL = 1.25f;
	public  const int MAX_STAGE = 8;
	/// <summary>
	/// Fewest chain-selected balls a release needs for them to be cleared.
	/// </summary>
	public  const int MINIMUM_CHAIN = 3;
	static float levelCount = 0;
	static float[] tableSize = new float[MAX_LEVEL];

	static string[] difficultyName 	= new string[3] { "Acolyte", "Leader", "Master" };
	/// <summary>
	/// Starting level per difficulty: 3, 6 and 9.
	/// </summary>
	static int[]    startLevel 		= new int[3] { MIN_LEVEL, MIN_LEVEL*2, MIN_LEVEL*3};
	/// <summary>
	/// These three are copied from the stage table by SetStageParameter on each level change.
	/// </summary>
	static float stageRateHead		= 0;
	static float stageRateBomb		= 0;
	static int   stageMaxBomb 		= 3;

	//UI
	public static GameObject[] PfBall        	= null;
	public static GameObject[] PfEscape      	= null;
	public static GameObject PfShadow        	= null;
	public static GameObject PfHeadMark      	= null;
	public static GameObject[] PfCountDown   	= null;
	public static GameObject PfIntro         	= null;
	public static GameObject PfPrtTouch      	= null;
	public static GameObject PfPrtBySword    	= null;
	public static GameObject PfPrtByShuriken 	= null;
	public static GameObject PfPrtCountDown  	= null;
	public static GameObject PfPrtExplodeShrink = null;
	public static GameObject PfPrtBombExplode  	= null;
	public static GameObject PfPrtBombIgnite   	= null;
	public static GameObject PfPrtChainStart   	= null;
	public static GameObject PfPrtChainSelected = null;
	public static GameObject PfPrtSlash        	= null;
	public static GameObject PfPrtBlood        	= null;
	public static GameObject PfPrtVanish       	= null;
	public static GameObject PfPrtVanishHead   	= null;
	public static GameObject PfPrtBound        	= null;
	public static GameObject PfPrtSwap         	= null;
	public static GameObject PfPrtGetCoin      	= null;
	public static GameObject PfPrtResultDisp   	= null;
	public static GameObject PfPrtNewRecord    	= null;
	public static GameObject PfPopCombo        	= null;
	public static GameObject PfPopComboPraise  	= null;
	public static Material[]   PfMatCoin 		= null;
	/// <summary>
	/// Order matters: Localize must be loaded before DataSet because SetStageData reads localized
	/// titles, and MakeResourceCache must fill the prefab fields before Update spawns anything. The
	/// title is not opened here; Update opens it after the warm-up frames.
	/// </summary>
	void Start () {
		MUI.planeMode 			= MUI.PLANE.XY;
		MUI.defaultScreenSize 	= new Vector2(480, 800);
		MUI.FadeIn(1000.0f, Color.white);
        MUI.BalloonSetLanguage("(Eng),(ES),(ID),(CN),(TW),(KR)");
        Localize.LoadLanguageFile(false);
		
		// Three separate instances of the same prefab; scrSignboard explains what each index is
		// used for.
		scrSignboard[0] = ((GameObject)Instantiate(Resources.Load("PreFab/Signboard/Signboard_XY"))).GetComponent<Signboard>();
		scrSignboard[1] = ((GameObject)Instantiate(Resources.Load("PreFab/Signboard/Signboard_XY"))).GetComponent<Signboard>();
		scrSignboard[2] = ((GameObject)Instantiate(Resources.Load("PreFab/Signboard/Signboard_XY"))).GetComponent<Signboard>();

		objCursor 	 = GameObject.Find("Cursor");
		objField	 = GameObject.Find("Field");
		objBG 		 = GameObject.Find("BG");
		objBG_Title[0] = GameObject.Find("BG_Title");
		objBG_Title[1] = GameObject.Find("Deep");
		cmpBG_Title[0] = objBG_Title[0].GetComponent<Renderer>();
		cmpBG_Title[1] = objBG_Title[1].GetComponent<Renderer>();
		
		canvasTitle   = TitleCanvas.GetComponent<MyCanvas>();
		canvasPlay    = PlayCanvas.GetComponent<MyCanvas>();
		canvasPause   = PauseCanvas.GetComponent<MyCanvas>();
		canvasResult  = ResultCanvas.GetComponent<MyCanvas>();
		quitButton 	  = ((GameObject)Instantiate(Resources.Load("PreFab/CornerButton/Quit"))).GetComponent<CornerButton>();
		moaiButton 	  = ((GameObject)Instantiate(Resources.Load("PreFab/CornerButton/Moai"))).GetComponent<CornerButton>();
		menuButton 	  = ((GameObject)Instantiate(Resources.Load("PreFab/CornerButton/MenuUl"))).GetComponent<CornerButton>();
		helpButton 	  = ((GameObject)Instantiate(Resources.Load("PreFab/CornerButton/HelpUr"))).GetComponent<CornerButton>();
		indicatorTap     = ((GameObject)Instantiate(Resources.Load("PreFab/Indicator/Tap"))).GetComponent<Indicator>();
		indicatorTap.SetUp(new Vector2(0.85f, 0.15f), 0.2f);
		
		ScreenFit.Setup(new Vector3(-4.0f, -0.5f, 0), new Vector3(4.0f, 11.0f, 0), "BG");
		
		DataSet();
		MakeResourceCache();

		Destroy(GameObject.Find("GUI Debug"));
		
		// Restores high scores and hint flags before ToTitle reads them for the title labels and
		// the settings button.
		LoadData();
        Ranking.Auth();
        MIO.faceCameraAlignment = SpriteAlignment.TopLeft;
        advertise = GameObject.Find("Ads").GetComponent<MyAdMob>();
	}
    /// <summary>
    /// Update_Generate indexes PfBall directly with a Ball.TYPE value, so the order loaded here has
    /// to agree with that enum.
    /// </summary>
    void MakeResourceCache()
    {
        PfBall = new GameObject[7];
        PfBall[0] = Resources.Load("PreFab/Ball/Ninja") as GameObject;
        PfBall[1] = Resources.Load("PreFab/Ball/Coin_0001") as GameObject;
        PfBall[2] = Resources.Load("PreFab/Ball/Coin_0005") as GameObject;
        PfBall[3] = Resources.Load("PreFab/Ball/Coin_0010") as GameObject;
        PfBall[4] = Resources.Load("PreFab/Ball/Coin_0100") as GameObject;
        PfBall[5] = Resources.Load("PreFab/Ball/Coin_1000") as GameObject;
        PfBall[6] = Resources.Load("PreFab/Ball/Bomb") as GameObject;
        PfShadow = Resources.Load("PreFab/Shadow") as GameObject;
        PfHeadMark = Resources.Load("PreFab/HeadMark") as GameObject;
        PfIntro = Resources.Load("PreFab/Ball/NinjaIntro") as GameObject;

        PfEscape = new GameObject[6];
        PfEscape[0] = Resources.Load("PreFab/Escape/EscapeBomb") as GameObject;
        PfEscape[1] = Resources.Load("PreFab/Escape/CoinGet_0001") as GameObject;
        PfEscape[2] = Resources.Load("PreFab/Escape/CoinGet_0005") as GameObject;
        PfEscape[3] = Resources.Load("PreFab/Escape/CoinGet_0010") as GameObject;
        PfEscape[4] = Resources.Load("PreFab/Escape/CoinGet_0100") as GameObject;
        PfEscape[5] = Resources.Load("PreFab/Escape/CoinGet_1000") as GameObject;

        PfCountDown = new GameObject[9];
        // Loads Count_1 to Count_9 into indices 0 to 8.
        for (int lcdx = 0; lcdx < 9; lcdx++)
        {
            PfCountDown[lcdx] = Resources.Load("Particle/CountDown/Count_" + (lcdx + 1).ToString()) as GameObject;
        }

        // One row per ninjaName entry, so adding a color needs a matching material folder holding
        // all five parts.
        PfMatNinja = new Material[ninjaName.Length ,5];
        for (int lcdx = 0; lcdx < ninjaName.Length; lcdx++)
        {
            PfMatNinja[lcdx, 0] = Resources.Load("Material/Ninja/" + ninjaName[lcdx] + "/Base") as Material;
            PfMatNinja[lcdx, 1] = Resources.Load("Material/Ninja/" + ninjaName[lcdx] + "/Eye") as Material;
            PfMatNinja[lcdx, 2] = Resources.Load("Material/Ninja/" + ninjaName[lcdx] + "/Face") as Material;
            PfMatNinja[lcdx, 3] = Resources.Load("Material/Ninja/" + ninjaName[lcdx] + "/Fur") as Material;
            PfMatNinja[lcdx, 4] = Resources.Load("Material/Ninja/" + ninjaName[lcdx] + "/Dead") as Material;
        }

        PfPrtTouch = Resources.Load("Particle/Touch") as GameObject;
        PfPrtBySword = Resources.Load("Particle/Damage/BySword") as GameObject;
        PfPrtByShuriken = Resources.Load("Particle/Damage/ByShuriken") as GameObject;
        PfPrtCountDown = Resources.Load("Particle/CountDown") as GameObject;
        PfPrtExplodeShrink = Resources.Load("Particle/ExplodeShrink") as GameObject;
        PfPrtBombExplode = Resources.Load("Particle/BombExplode") as GameObject;
        PfPrtBombIgnite = Resources.Load("Particle/BombIgnite") as GameObject;
        PfPrtChainStart = Resources.Load("Particle/ChainStart") as GameObject;
        PfPrtChainSelected = Resources.Load("Particle/ChainSelected") as GameObject;
        PfPrtSlash = Resources.Load("Particle/Slash") as GameObject;
        PfPrtBlood = Resources.Load("Particle/Blood") as GameObject;
        PfPrtVanish = Resources.Load("Particle/VanishFur") as GameObject;
        PfPrtVanishHead = Resources.Load("Particle/VanishHead") as GameObject;
        PfPrtBound = Resources.Load("Particle/Bound") as GameObject;
        PfPrtSwap = Resources.Load("Particle/Swap") as GameObject;
        PfPrtGetCoin = Resources.Load("Particle/GetCoin") as GameObject;
        PfPrtResultDisp = Resources.Load("Particle/Gui/ResultDisp") as GameObject;
        PfPrtNewRecord = Resources.Load("Particle/Gui/NewRecord") as GameObject;

        // The five coin materials use the same 0001 to 1000 order as the coin prefabs at
        // PfBall[1..5] and PfEscape[1..5].
        PfMatCoin = new Material[5];
        PfMatCoin[0] = Resources.Load("Material/Ball/Coin_0001") as Material;
        PfMatCoin[1] = Resources.Load("Material/Ball/Coin_0005") as Material;
        PfMatCoin[2] = Resources.Load("Material/Ball/Coin_0010") as Material;
        PfMatCoin[3] = Resources.Load("Material/Ball/Coin_0100") as Material;
        PfMatCoin[4] = Resources.Load("Material/Ball/Coin_1000") as Material;

        PfPopCombo = Resources.Load("PreFab/Popup/Combo") as GameObject;
        PfPopComboPraise = Resources.Load("PreFab/Popup/ComboPraise") as GameObject;
    }
	/// <summary>
	/// Maps the screen's bottom-left and top-right pixels to world space and stores the span
	/// between them as screenArea.
	/// </summary>
	void Start_Camera()
	{
		Vector3 sc0 = Camera.main.ScreenToWorldPoint(new Vector2(0, 0));
		Vector3 sc1 = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
		screenArea = new Rect(sc0.x, sc0.y, sc1.x - sc0.x, sc1.y - sc0.y);
	}
	/// <summary>
	/// The checks run in priority order and most of them end the frame: quitting, the back keys,
	/// warm-up, open dialogs, corner buttons, then per-scene work. Only PAUSE skips the shared
	/// cursor, hit and generate steps, and each of those three checks the scene itself.
	/// </summary>
	void Update () {
		if (scene == SCENE.QUIT) {
			// Waits one second, the length of ToQuit's fade to black, before quitting.
			quitCount += Time.deltaTime;
			if (1.0f <= quitCount) {
				Application.Quit();
				return;
			}
			return;
		}

        // Menu, Escape or Home opens the quit dialog unless a dialog is already showing.
        if (Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home)) {
			if (!MUI.IsDialog) {
				ToSystemMenu();
				return;
			}
		}

        // Because the decrement is post-fix, the test sees 5, 4, 3, 2, 1 on the first five frames;
        // the counter reaches 0 on the fifth, which opens the title. From the sixth frame on the
        // test fails and normal updates run.
        if (0 < warmUpFrame--)
        {
            Start_Camera();
            if (warmUpFrame == 0) ToTitle();
            return;
        }

		// L advances one level; LevelChange ignores any level above 10.
		if (Input.GetKeyDown(KeyCode.L)) LevelChange(level + 1);

		// While a dialog is open, Update_GUI is the only update that runs.
		if (MUI.IsDialog) {
			Update_GUI();
			return;
		}
		// Each call passes whether its button applies in the current scene; the first button
		// reporting a press handles the frame and the rest are not polled.
		if (moaiButton.CallEveryFrame(scene == SCENE.TITLE)) { ToTorvirioMenu(); return; }
		if (menuButton.CallEveryFrame(scene == SCENE.GAME || scene == SCENE.STILL)) { ToPause(); return; }
		if (helpButton.CallEveryFrame(scene == SCENE.GAME || scene == SCENE.STILL)) { ToHelp(); return; }
		if (quitButton.CallEveryFrame(scene == SCENE.TITLE && Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.OSXEditor)) { ToSystemMenu(); return; }
		Dbg.AddLog("SCENE"    , scene.ToString());
		Dbg.AddLog("SCENE-SUB", subScene.ToString());

		switch (scene) {
		case SCENE.TITLE:
			Update_Title();
			break;
		case SCENE.GAMEOVER:
			Update_GameOver();
			break;
		case SCENE.HINT:
			Update_Hint();
			break;
		case SCENE.GAME:			
			break;

		// The freeze set by ToStill lasts half a second, after which ReturnGame wakes the balls.
		case SCENE.STILL:
			sceneCount += Time.deltaTime;
			if (0.5f <= sceneCount) {
				ReturnGame();
			}
			break;

		case SCENE.PAUSE:
			Update_Pause();
			return;
		}
		Update_Cursor();
		Update_Hit();
		Update_Generate();
	}
	static float countPinch = 0;
	/// <summary>
	/// Runs only in GAME and only once scrSignboard[0] reports IsPeriod. Each call advances the
	/// pinch beep, the level timer and the combo timer, then attempts at most one spawn.
	/// </summary>
	void Update_Generate()
	{
		if (scene != SCENE.GAME) return;
		if (!scrSignboard[0].IsPeriod) return;

		// nowPinch is cleared right after it is read, so this counter advances only on frames
		// where the flag was set true again since the last call; %= keeps the leftover fraction,
		// so beeps stay one second apart.
		if (nowPinch) {
			countPinch += Time.deltaTime;
			if (1.0f <= countPinch) {
				Sound.Play(SE.BOMB_COUNT);
				countPinch %= 1.0f;
			}
		}
		nowPinch = false;

		levelCount += Time.deltaTime;
		// After 30 seconds the level goes up; returning here skips spawning on that frame.
		if (MAX_LEVEL_TIME <= levelCount) {
			LevelChange(level + 1);
			return;
		}
		
		Dbg.AddLog("L.COUNT", levelCount.ToString());

		comboCount -= Time.deltaTime;
		if (comboCount <= 0) ComboReset();

		countNext += Time.deltaTime;
		int lenCount = GameObject.FindGameObjectsWithTag("Falls").Length;
		// Spawning is throttled only once ten or more balls exist; with fewer than ten, a ball can
		// spawn every frame. A throttled frame at least 5 seconds into the level offers the first
		// unseen hint in the order LEVEL_UP, then, from level 5, EDGE, then SWAP.
		if (countNext < DROP_INTERVAL && 10 <= lenCount){
			if (5.0f <= levelCount) {
				if (!ToHint(Hint.LEVEL_UP, txtLevel.transform.position, null, false) && 5 <= level) {
					GameObject objHint = GameObject.FindGameObjectsWithTag("Falls")[0];
					if (!ToHint(Hint.EDGE, Vector3.zero, null, false)) {
						ToHint(Hint.SWAP, Vector3.zero, objHint, false);
					}
				}
			}
			return;
		}
		
		countNext = 0;
		
		
		// Spawn x is drawn from -2.5 to 2.5 at the fixed spawn height.
		Vector3     newPos = new Vector3(Random.Range(-2.5f, 2.5f), GENERATE_POS_Y, 0);
		float newSize  = nextSize == -1 ? Random.Range(1.0f, 1.5f) : nextSize;
		int lenBomb = 0;
		foreach(GameObject objFalls in GameObject.FindGameObjectsWithTag("Falls")) {
			// Scale x is treated as a diameter, so the spawn is blocked when the centers are
			// closer than the sum of radii; a 1.2 ball next to a 1.0 ball needs at least 1.1
			// between them. The blocked size is kept in nextSize, and since countNext is already 0
			// the next frame retries at a new x.
			if ((newPos - objFalls.transform.position).magnitude < (newSize + objFalls.transform.localScale.x) / 2.0f) {
				nextSize  = newSize;
				return;
			}
			// Bombs are counted by object name to enforce stageMaxBomb.
			if (objFalls.name == "Bomb") lenBomb++;
		}
		nextSize = -1;
		
		Ball.TYPE  type;
		float ranBombLine = Random.Range(0.0f, 100.0f);
		
		// A bomb spawns with stageRateBomb percent chance, but only while fewer than stageMaxBomb
		// bombs exist and at least 20 balls are present; at level 3, for example, that is a 20%
		// chance with up to 10 bombs.
		if (ranBombLine < stageRateBomb && lenBomb < stageMaxBomb && 20 <= lenCount) {
			type = Ball.TYPE.BOMB;
		} else {
			type        = Ball.TYPE.NINJA;
		}
		
		GameObject newObj = null;
		// The integer overload excludes its upper bound, so with 5 colors the result is 0 to 4.
		Ball.COLOR  color     = (Ball.COLOR)Random.Range(0, nowColors);
		{
			newObj = Instantiate(PfBall[(int)type]) as GameObject;
			newObj.transform.position = newPos;
			newObj.transform.Rotate(new Vector3(0, 0, Random.Range(0.0f, 360.0f)));
			newObj.transform.localScale = new Vector3(newSize, newSize, newSize);
			// Mass is the square of the disc area: size 1.0 gives r = 0.5, area ≈ 0.785 and mass ≈
			// 0.62; size 1.5 gives area ≈ 1.77 and mass ≈ 3.12.
			newObj.GetComponent<Rigidbody>().mass = Mathf.Pow(Mathf.Pow(newSize / 2.0f, 2.0f) * Mathf.PI, 2.0f);
			
			Ball ball = newObj.GetComponent<Ball>();
			// Newly spawned balls use the stage head rate; Swap passes -1 instead.
			ball.SetUp(type, color, stageRateHead);
			switch (type) {
			case Ball.TYPE.NINJA:
				// From 15 balls on, the first ninja shows the NINJA hint; if that was already
				// seen, a head ninja shows the HEAD hint.
				if (15 <= lenCount) {
					if (!ToHint(Hint.NINJA, Vector3.zero, newObj, false)) {
						if (ball.IsHead) ToHint(Hint.HEAD, Vector3.zero, newObj, false);
					}
				}
				break;

			case Ball.TYPE.BOMB:
				ToHint(Hint.BOMB, Vector3.zero, newObj, false);
				break;
			}

		} 
		return;

	}

	/// <summary>
	/// Handles the drag gesture: a press starts a new selection, holding moves the cursor object,
	/// and a release either commits the chain or cancels it.
	/// </summary>
	void Update_Cursor()
	{
		if (scene != SCENE.GAME && scene != SCENE.STILL) return;
		
		if (Input.GetMouseButtonUp(0)) {
			if (IsTouch) {
				int length = 0;
				// Counts balls that carry at least one ChainSelect child; the break counts each
				// ball once.
				foreach(GameObject objFalls in GameObject.FindGameObjectsWithTag("Falls")) {
					for (int i = 0; i < objFalls.transform.childCount; i++) {
						if (objFalls.transform.GetChild(i).name == "ChainSelect") {
							length++;
							break;
						}
					}
				}
				// A chain of MINIMUM_CHAIN or more plays the erasure sound and freezes play
				// through ToStill; anything shorter plays the cancel sound.
				if (MINIMUM_CHAIN <= length) {
					Sound.Play(SE.ERASURE);
					ToStill(SCENE.STILL);
				} else {
					Sound.Play(Sound.SE.CANCEL);
				}
				
				// hitStack is null after Update_Hit drains it, so it is reset to empty before
				// AddHitStack copies from it.
				if (hitStack == null) hitStack = new GameObject[0];
				// For each selected ball that still carries a marker, the marker is removed and
				// chainNumber reset; the ball is then queued with LockOn if the chain was long
				// enough, or otherwise shown the CANT_KILL hint, which ToHint displays only once.
				for (int inx = 0; inx < selectOrder.Length; inx++) {
					GameObject selectOrderObj = selectOrder[inx];

					if (selectOrderObj == null) {
						print ("NO OBJECT!");
						continue;
					}
					for (int i = 0; i < selectOrderObj.transform.childCount; i++) {
						if (selectOrderObj.transform.GetChild(i).name == "ChainSelect") {
							Destroy(selectOrderObj.transform.GetChild(i).gameObject);
							Ball ball = selectOrderObj.GetComponent<Ball>();
							ball.chainNumber = -1;
							if (MINIMUM_CHAIN <= length) {
								ball.LockOn();
								AddHitStack(selectOrderObj);
							} else {
								ToHint(Hint.CANT_KILL, Vector3.zero, selectOrderObj, false);
							}
						}
					}
				}

				// Resets the same drag state Release does, without walking all balls again.
				IsTouch     = false;
				chainCount  = 0;
				cursorColor = Ball.COLOR.NON;
				return;
			} else {
				// A release with no active touch clears any leftover markers silently.
				Release(false);
			}
		}
		if (Input.GetMouseButton(0)) {
			// The camera's distance along z is used as depth, and the cursor is then placed at z =
			// -1.
			Vector3 curPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Mathf.Abs(Camera.main.transform.position.z));
			Vector3 wld    = Camera.main.ScreenToWorldPoint(curPos);
			objCursor.transform.position = new Vector3(wld.x, wld.y, -1);
			
			if (Input.GetMouseButtonDown(0)) {
				Release(false);
				GameObject newObj = Instantiate(PfPrtTouch) as GameObject;
				newObj.transform.position = objCursor.transform.position;
				// Stored in viewport units, 0 to 1 on each axis.
				tapStartPos = Camera.main.ScreenToViewportPoint(curPos);
				selectOrder = new GameObject[0];
				IsTouch     = true;
			}
		} else {
			IsTouch = false;
		}
	}

	/// <summary>
	/// Grows the array by one on each call by copying the old contents, so hitStack must not be
	/// null when this runs.
	/// </summary>
	static void AddHitStack(GameObject obj)
	{
		GameObject[] temp = new GameObject[hitStack.Length + 1];
		System.Array.Copy(hitStack, temp, hitStack.Length);
		temp[hitStack.Length] = obj;
		hitStack  = temp;
	}
	public static bool nowPinch = false;
	/// <summary>
	/// Works through hitStack front to back, one entry each time hitCount runs out, counting a
	/// combo hit for each entry and asking ToStill to freeze play.
	/// </summary>
	static void Update_Hit()
	{
		if (scene != SCENE.GAME && scene != SCENE.STILL) return;
		if (hitStack == null) return;
		if (hitStack.Length <= 0) return;
		
		hitCount -= Time.deltaTime;
		if (0 < hitCount) return;
			
		// A destroyed ball leaves a null entry; it is skipped with hitCount 0 so the next entry is
		// handled on the following frame, yet it still counts toward the combo.
		if (hitStack[0] != null) {
			Ball ball = hitStack[0].GetComponent<Ball>();
			ball.Response();
			hitCount = HIT_INTERAVL;
		} else {
			hitCount = 0;
		}
		ComboUp();

		// Taking the last entry empties the queue and sets it to null, then a remaining 1-value
		// coin gets the COIN hint the first time and the THROUGH hint afterwards.
		if (hitStack.Length <= 1) {
			hitStack = null;
			GameObject objCoin1 = GameObject.Find("Coin_0001");
			if (objCoin1 != null) {
				if (!flgHint[(int)Hint.COIN]) {
					ToHint(Hint.COIN, Vector3.zero, objCoin1, false);
				} else {
					ToHint(Hint.THROUGH, Vector3.zero, objCoin1, false);
				}
			}
		} else {
			GameObject[] temp = new GameObject[hitStack.Length - 1];
			System.Array.Copy(hitStack, 1, temp, 0, temp.Length);
			hitStack  = temp;
		}
		// ToStill does nothing unless the scene is GAME, so hits during an existing freeze do not
		// extend it.
		ToStill(SCENE.STILL);
	}
	/// <summary>
	/// Removes every ChainSelect marker from Falls objects and resets the drag state; FlgSnd adds
	/// the cancel sound.
	/// </summary>
	public static void Release(bool FlgSnd)
	{
		foreach(GameObject objFalls in GameObject.FindGameObjectsWithTag("Falls")) {
			// Only balls that have children get chainNumber reset.
			if (0 < objFalls.transform.childCount) {
				for (int i = 0; i < objFalls.transform.childCount; i++) {
					if (objFalls.transform.GetChild(i).name == "ChainSelect") {
						Destroy(objFalls.transform.GetChild(i).gameObject);
					}
				}
				Ball ball = objFalls.GetComponent<Ball>();
				if (ball != null) ball.chainNumber = -1;
			}
		}
		IsTouch     = false;
		chainCount  = 0;
		cursorColor = Ball.COLOR.NON;
		
		MyTouch.selectedGameObject = null;
		if (FlgSnd) Sound.Play(Sound.SE.CANCEL);
	}
	/// <summary>
	/// Exchanges the colors of two ninja balls by re-running SetUp on each with the other's color;
	/// a bomb or two matching colors leave both unchanged and play no sound.
	/// </summary>
	public static void Swap(GameObject objA, GameObject objB)
	{
		Ball ballA = objA.GetComponent<Ball>();
		Ball ballB = objB.GetComponent<Ball>();
		if (ballA.type != Ball.TYPE.NINJA || ballB.type != Ball.TYPE.NINJA) return;
		if (ballA.color == ballB.color) return;
		
		Ball.COLOR colorA = ballA.color;
		Ball.COLOR colorB = ballB.color;
		ballA.SetUp(Ball.TYPE.NINJA, colorB, -1f);
		ballB.SetUp(Ball.TYPE.NINJA, colorA, -1f);
		Sound.Play(SE.SWAP);
	}
	/// <summary>
	/// Each case matches the value MUI.DialogUpdate returns for the dialog named by MUI.dialogKey,
	/// comparing it with entry numbers as strings and with "Cancel".
	/// </summary>
	void Update_GUI()
	{
		switch (MUI.dialogKey) {
		case "SystemMenu":
			switch (MUI.DialogUpdate()) {
			case "0":
				ToQuit();
				break;
			case "1":
			case "Cancel":
				Sound.Play(Sound.SE.CANCEL);
				quitButton.Release();
				break;
			}
			break;
		case "TorvirioMenu":
			switch (MUI.DialogUpdate(moaiButton)) {
			case "0":
			case "Cancel":
				Sound.Play(Sound.SE.CANCEL);
				break;
			case "1":
				ToHelp();
				break;
			case "2":
				MIO.Share(Localize.GetText("AppTitle"), GetTweetText(true));
				break;
			case "3":
				MIO.Review();
				break;
			case "4":
				MIO.GameCatalog();
				break;
			}
			break;
		case "ConfirmGiveup":
			switch (MUI.DialogUpdate()) {
			case "0":
				Sound.Play(Sound.SE.DECIDE);
				ToTitle();
				break;
			case "1":
				Sound.Play(Sound.SE.CANCEL);
				break;
			}
			break;
		case "HintInitialize":
			switch (MUI.DialogUpdate()) {
			case "0":
				Sound.Play(Sound.SE.DECIDE);
				InitHint();
				buttonTitleSetting.interactable = false;
				break;
			case "1":
				Sound.Play(Sound.SE.CANCEL);
				quitButton.Release();
				break;
			}
			break;
		case "Help":
			if (MUI.DialogUpdate(helpButton) != "") {
				Sound.Play(Sound.SE.CANCEL);
				// Help opened from the title returns there; from any other scene it returns to
				// GAME and wakes the balls that ToHelp put to sleep.
				scene = beforeScene == SCENE.TITLE ? SCENE.TITLE : SCENE.GAME;
				WakeUpAllObject();
				print (scene);
				if (scene == SCENE.TITLE) advertise.Show();
			}
			break;
		case "Language":
			string langSet = "";
			// Numbers follow the order of entries in ToLanguageChange, counting only the entries
			// that are not "-", so "8" is the cancel entry.
			switch (MUI.DialogUpdate(moaiButton)) {
			case "0": 
				langSet = "English"; 
				break;
			case "1": 
				langSet = "Japanese"; 
				break;
			case "2": 
				langSet = "Spanish"; 
				break;
			case "3": 
				langSet = "French"; 
				break;
			case "4": 
				langSet = "Indonesian"; 
				break;
			case "5": 
				langSet = "Chinese_CN"; 
				break;
			case "6": 
				langSet = "Chinese_TW"; 
				break;
			case "7": 
				langSet = "Korean"; 
				break;



			case "8":
				Sound.Play(Sound.SE.CANCEL);
				break;
			}
			// A chosen language is saved under "Language", the text is reloaded, and the title
			// canvas is rebuilt so its labels change.
			if (langSet != "") {
				Sound.Play(Sound.SE.DECIDE);
				PlayerPrefs.SetString("Language", langSet);
				Localize.LoadLanguageFile(true);
				Resources.UnloadUnusedAssets();
				canvasTitle.ReAwake();
				canvasTitle.ReStart();
			}
			break;
		case "Review":
			MIO.ReviewInSwitch();
			break;
		case "Video":
			MIO.VideoInSwitch();
			break;

		default:
			break;
			
		}
	}
	/// <summary>
	/// Acts only from GAME: it records GAME in beforeScene, switches to scn, restarts sceneCount
	/// and sleeps every Falls rigidbody.
	/// </summary>
	public static void ToStill(SCENE scn)
	{
		if (scene != SCENE.GAME) return;
		beforeScene = scene;
		scene = scn;
		sceneCount   = 0;
		SleepAllObject();
	}
	static void ReturnGame()
	{
		scene = SCENE.GAME;
		WakeUpAllObject();
	}
	/// <summary>
	/// Rigidbody.Sleep and WakeUp on every Falls object; objects without a Rigidbody are skipped.
	/// </summary>
	static void SleepAllObject()
	{
		foreach(GameObject objFalls in GameObject.FindGameObjectsWithTag("Falls")) {
			Rigidbody objBody = objFalls.GetComponent<Rigidbody>();
			if (objBody != null) objBody.Sleep();
		}
	}
	static void WakeUpAllObject()
	{
		foreach(GameObject objFalls in GameObject.FindGameObjectsWithTag("Falls")) {
			Rigidbody objBody = objFalls.GetComponent<Rigidbody>();
			if (objBody != null) objBody.WakeUp();
		}
	}
	/// <summary>
	/// Order matters: txtLevel must be found before LevelChange writes to it, and difficulty must
	/// be set before LevelChange, because TelopLevelStart compares the level with
	/// startLevel[difficulty].
	/// </summary>
	static void ToGameStart(int dif)
	{
		scene = SCENE.GAME;
		// Starts with an empty queue so Update_Cursor can append to it directly.
		hitStack = new GameObject[0];

		nowPinch = false;
		combo = 0;
		canvasTitle.Disable();
		foreach(GameObject objFalls in GameObject.FindGameObjectsWithTag("Falls")) {
			Destroy(objFalls.gameObject);
		}
		Music.Stop(BGM.TITLE);
		
		canvasPlay.FadeIn();
		txtCoins = Objectm.GetChildFromAll(canvasPlay, "Text_Coins").GetComponent<Text>();
		txtLevel = Objectm.GetChildFromAll(canvasPlay, "Text_Level").GetComponent<Text>();
		
		Music.Play(BGM.BGM);
		objBG.SetActive(true);
		objBG_Title[0].SetActive(false);
		objField.SetActive(true);
		// Adding -coins sets the total to zero, for example 500 + (-500) = 0, and refreshes the
		// label.
		CoinsDisp(-coins);
		nextSize = -1;
		difficulty = dif;
		LevelChange(startLevel[dif]);
		txtLevel.gameObject.SetActive(true);
		menuButton.Release();
		helpButton.Release();
		TelopLevelStart(level);

		Music.Play(BGM.BGM);
		MUI.FadeIn(3.0f, Color.white);
		// Passing 90 for both bounds gives the sword effect a fixed rotation of 90 degrees.
		DispDamageBySword(90, 90);

		advertise.Hide();
		MIO.VideoRecordStart();
	}

	/// <summary>
	/// Only levels 3 to 10 are accepted; any other value changes nothing, not even levelCount. A
	/// valid level resets the level timer, loads the stage tuning, relabels the rank, reports the
	/// matching achievement and restarts the banners.
	/// </summary>
	static void LevelChange(int lvl)
	{
		if (10 < lvl) {
			return;
		}
		if (lvl < MIN_LEVEL) {
			return;
		}
		level = lvl;
		levelCount = 0;

		// Level 7, for example, reads stage[4]: 7 colors, head rate 4, bomb rate 10 and at most 8
		// bombs.
		SetStageParameter(lvl);
		if (Localize.language == SystemLanguage.Japanese) {
			txtLevel.text = level.ToString("0") + "段";
		} else {
			// Non-Japanese text shows the level with an "R." prefix, for example "R.7".
			txtLevel.text = "R." + level.ToString("0");
		}
		Ranking.ReportProgress(ACHIEVEMENT[lvl - MIN_LEVEL], 100);

		TelopLevelStart(level);
	}

	/// <summary>
	/// Returns to the title from anywhere: disables signboards and the play, pause and result
	/// canvases, destroys all Falls and Effect objects, stops music and recording, fills the high
	/// score labels, swaps the backgrounds and saves.
	/// </summary>
	public static void ToTitle()
	{
		scene = SCENE.TITLE;
		subScene = SCENE.WAIT_INTRO;
        sceneCount = 0;
        scrSignboard[0].Disable();
		scrSignboard[1].Disable();
		scrSignboard[2].Disable();
		canvasPlay.Disable();
		canvasPause.Disable();
		canvasResult.Disable();
		foreach(GameObject objFalls in GameObject.FindGameObjectsWithTag("Falls")) {
			Destroy(objFalls.gameObject);
		}
		foreach(GameObject objEffect in GameObject.FindGameObjectsWithTag("Effect")) {
			Destroy(objEffect.gameObject);
		}
		Music.Stop();
		
		MIO.VideoRecordEnd();
		
		canvasTitle.FadeIn();
		buttonTitleSetting = Objectm.GetChildFromAll(canvasTitle, "ButtonSetting").GetComponent<Button>();
		Objectm.GetChildFromAll(canvasTitle, "Text_HighScoreEasy").GetComponent<Text>().text 	= highScore[0].ToString("#,##0") + " " + Localize.GetText("UnitScore");
		Objectm.GetChildFromAll(canvasTitle, "Text_HighScoreNormal").GetComponent<Text>().text 	= highScore[1].ToString("#,##0") + " " + Localize.GetText("UnitScore");
		Objectm.GetChildFromAll(canvasTitle, "Text_HighScoreHard").GetComponent<Text>().text 	= highScore[2].ToString("#,##0") + " " + Localize.GetText("UnitScore");
		MUI.FadeIn(3.0f, Color.white);
		Music.Play(BGM.TITLE);
		Sound.Play(SE.TITLE_CALL);
		// Hint reset is offered only while at least one hint has been seen.
		buttonTitleSetting.interactable = CheckHinted();
		
		// The title background copies the BG transform before BG is hidden, so it covers the same
		// area.
		objBG_Title[0].transform.position = objBG.transform.position;
		objBG_Title[0].transform.localScale = objBG.transform.localScale;
		objBG_Title[0].SetActive(true);
		objBG.SetActive(false);
		objField.SetActive(false);

		SaveData();
		MIO.DispReviewDialog(false);

        advertise.Hide();
		advertise.Load();
		advertise.Show();
	}
	/// <summary>
	/// The sub-phase cycles: WAIT_INTRO lasts 1 second and starts the intro, and the 10-second
	/// ADVERTISE phase returns to WAIT_INTRO. Title buttons are checked on every frame regardless
	/// of phase.
	/// </summary>
	void Update_Title()
	{
		switch (subScene) {
		case SCENE.WAIT_INTRO:
			sceneCount += Time.deltaTime;
			if (1.0F <= sceneCount) {
				ToTitle_Intro();
			}
			break;
		// Nothing here advances INTRO; ToTitle_Advertise is the only method in this class that
		// moves the phase on to ADVERTISE.
		case SCENE.INTRO:
			break;
		case SCENE.ADVERTISE:
			sceneCount += Time.deltaTime;
			if (10.0f <= sceneCount) {
				subScene   = SCENE.WAIT_INTRO;
				sceneCount = 0;
			}
			break;
		}
		switch(canvasTitle.GetPushButton()) {
		case "StartEasy":
			ToGameStart(0);
			break;
		case "StartNormal":
			ToGameStart(1);
			break;
		case "StartHard":
			ToGameStart(2);
			break;
		case "Help":
			ToHelp();
			break;
		case "Setting":
			Sound.Play(Sound.SE.PAUSE);
			MUI.DialogSetup("HintInitialize", Localize.GetText("HintInitialize"), "MyDialog", new string[]{ "{Yes", "{No(120)|" });
			break;
		case "Language": ToLanguageChange(); break;
		}
		// The offsets wrap in [0, 1): at 0.02 per second the front layer repeats every 50 seconds,
		// and the Deep layer at 0.01 every 100 seconds.
		cmpBG_Title[0].material.mainTextureOffset = new Vector2(Mathf.Repeat(cmpBG_Title[0].material.mainTextureOffset.x + 0.02f * Time.deltaTime, 1.0f), Mathf.Repeat(cmpBG_Title[0].material.mainTextureOffset.y + 0.02f * Time.deltaTime, 1.0f));
		cmpBG_Title[1].material.mainTextureOffset = new Vector2(Mathf.Repeat(cmpBG_Title[1].material.mainTextureOffset.x + 0.01f * Time.deltaTime, 1.0f), Mathf.Repeat(cmpBG_Title[1].material.mainTextureOffset.y + 0.01f * Time.deltaTime, 1.0f));
	}
	/// <summary>
	/// Spawns three intro objects, each given one value from Mathm.GetRandomCard(0, 9, 3) and its
	/// slot number 0 to 2.
	/// </summary>
	void ToTitle_Intro()
	{
		subScene = SCENE.INTRO;
		sceneCount = 0;
		int[] record = Mathm.GetRandomCard(0, 9, 3);
		for (int i = 0; i < 3; i++) {
			GameObject objIntro  = Instantiate(PfIntro) as GameObject;
			objIntro.GetComponent<Intro>().SetUp(record[i], i);
		}
		advertise.Hide();

	}
    public static void ToTitle_Advertise()
    {

        subScene = SCENE.ADVERTISE;
        sceneCount = 0;
		advertise.Show();
    }

    /// <summary>
    /// Returns at once if already in GAMEOVER, so repeated calls do not restart the sequence. It
    /// sets timeScale to 0, which is why Update_GameOver's STOP phase adds a fixed 0.02 per frame
    /// instead of deltaTime.
    /// </summary>
    public static void ToGameOver()
    {
        if (scene == SCENE.GAMEOVER) return;

        scene        = SCENE.GAMEOVER;
        subScene     = SCENE.STOP;
        sceneCount   = 0;

		foreach(GameObject objFalls in GameObject.FindGameObjectsWithTag("Falls")) {
			objFalls.GetComponent<Rigidbody>().Sleep();
        }
		Sound.Stop();
		Music.Stop();
		Sound.Play(SE.GAME_OVER_START_BEEP);
        if (SystemInfo.supportsVibration) Handheld.Vibrate();
        Time.timeScale = 0;
    }

    /// <summary>
    /// Result buttons are checked every frame, while the sub-phase walks through a timeline: 50
    /// frames frozen, one scaled second at quarter speed, 3 seconds waiting, then coin, level and
    /// score shown one second apart, an optional new-record step, and a 2-second pause before the
    /// buttons unlock.
    /// </summary>
    void Update_GameOver()
    {
        switch (canvasResult.GetPushButton()) {
        case "Back":
            ToTitle();
            Sound.Play(Sound.SE.DECIDE);
            // Random.Range(0, 100) yields 0 to 99, so 31 of the 100 values show an interstitial, a
            // 31% chance.
            if (Random.Range(0, 100) <= 30) advertise.ShowInterstitial();
            break;
        case "Leaderboard":
            Sound.Play(Sound.SE.DECIDE);
            Ranking.ShowLeaderboardUI(LEADERBOARD[difficulty]);
            break;
        case "Video":
            Sound.Play(Sound.SE.DECIDE);
            MIO.VideoSetDefaultMetadata();
            Everyplay.SetMetadata("score", score.ToString("0.00"));
            Everyplay.SetMetadata("difficulty", difficultyName[difficulty]);
            Everyplay.PlayLastRecording();
            break;
        case "Share":
            Sound.Play(Sound.SE.DECIDE);
            MIO.TakeScreenShotWithShare(Localize.GetText("AppTitle"), GetTweetText(false));
            break;
        }
        switch (subScene) {
        case SCENE.STOP:
            // Frozen time makes deltaTime useless here, so 50 frames of 0.02 reach 1.
            sceneCount += 0.02f;
            if (1 <= sceneCount) {
                subScene     = SCENE.SLOW;
                sceneCount   = 0;
                // SLOW counts scaled deltaTime, so its one second lasts about four real seconds at
                // this scale.
                Time.timeScale = 0.25f;
				Sound.Play(SE.GAME_OVER_START);
            }
            break;
        case SCENE.SLOW:
            sceneCount += Time.deltaTime;
            if (1 <= sceneCount) {
                subScene     = SCENE.WAIT;
                sceneCount   = 0;
                Time.timeScale = 1.0f;
            }
            break;
        case SCENE.WAIT:
            sceneCount += Time.deltaTime;
            if (3 <= sceneCount) {
                scrSignboard[0].Disable();
                scrSignboard[1].Disable();
                scrSignboard[2].Disable();
                subScene = SCENE.DISP_COIN;
                sceneCount   = 0;
                
                canvasResult.FadeIn();
                textResultCoin  = Objectm.GetChildFromAll(canvasResult, "Text_Coin") .GetComponent<Text>();
                textResultLevel = Objectm.GetChildFromAll(canvasResult, "Text_Level").GetComponent<Text>();
                textResultScore = Objectm.GetChildFromAll(canvasResult, "Text_Score").GetComponent<Text>();
                rawResultNew    = Objectm.GetChildFromAll(canvasResult, "RawImage_New").GetComponent<RawImage>();
                
                buttonResultBack        = Objectm.GetChildFromAll(canvasResult, "Button_Back").GetComponent<Button>();
                buttonResultLeaderboard = Objectm.GetChildFromAll(canvasResult, "Button_Leaderboard").GetComponent<Button>();
                buttonResultVideo       = Objectm.GetChildFromAll(canvasResult, "Button_Video").GetComponent<Button>();
                buttonResultShare       = Objectm.GetChildFromAll(canvasResult, "Button_Share").GetComponent<Button>();

                // The result panel starts blank with every button disabled; later phases fill it
                // in.
                textResultCoin.text = textResultLevel.text = textResultScore.text = "";
                buttonResultBack.interactable = buttonResultShare.interactable = buttonResultVideo.interactable 
                                              = buttonResultLeaderboard.interactable  = false;
                rawResultNew.gameObject.SetActive(false);
                Sound.Play(SE.GAME_OVER);
            }
            break;

            
            
        case SCENE.DISP_COIN:
            sceneCount += Time.deltaTime;
            if (1 <= sceneCount) {
                subScene = SCENE.DISP_LEVEL;
                sceneCount   = 0;
                textResultCoin.text = coins.ToString("#,##0") + " " + Localize.GetText("UnitCoin");
                GameObject effect = Instantiate(PfPrtResultDisp) as GameObject;
                effect.transform.position = textResultCoin.gameObject.GetComponent<RectTransform>().position + new Vector3(0, 0, -3);
                MyGuiEffect panelCoin = Objectm.GetChildFromAll(canvasResult, "PanelCoin").GetComponent<MyGuiEffect>();
                panelCoin.Viblate(1, new Vector2(1.1f, 1.1f));
                panelCoin.Bubble(2, 1, 0, 2);
				

                Sound.Play(SE.RESULT_COIN_LEVEL);
            }
            break;
        case SCENE.DISP_LEVEL:
            sceneCount += Time.deltaTime;
            if (1 <= sceneCount) {
                subScene = SCENE.DISP_SCORE;
                sceneCount   = 0;
                textResultLevel.text = level.ToString("0") + " " + Localize.GetText("UnitRank");
                // The score is computed here, one phase before it is shown: 1,200 coins at level 7
                // gives 8,400.
                score    = coins * level;
                GameObject effect = Instantiate(PfPrtResultDisp) as GameObject;
                effect.transform.position = textResultLevel.gameObject.GetComponent<RectTransform>().position + new Vector3(0, 0, -3);
                MyGuiEffect panelCoin = Objectm.GetChildFromAll(canvasResult, "PanelLevel").GetComponent<MyGuiEffect>();
                panelCoin.Viblate(1, new Vector2(1.1f, 1.1f));
                panelCoin.Bubble(2, 1, 0, 2);

                Sound.Play(SE.RESULT_COIN_LEVEL);
            }
            break;
        case SCENE.DISP_SCORE:
            sceneCount += Time.deltaTime;
            if (1 <= sceneCount) {
                subScene = SCENE.ECHO;
                sceneCount = 0;
                textResultScore.text = score.ToString("#,##0") + " " + Localize.GetText("UnitScore");
                GameObject effect = Instantiate(PfPrtResultDisp) as GameObject;
                effect.transform.position = textResultScore.gameObject.GetComponent<RectTransform>().position + new Vector3(0, 0, -3);
                MyGuiEffect panelCoin = Objectm.GetChildFromAll(canvasResult, "PanelScore").GetComponent<MyGuiEffect>();
                panelCoin.Viblate(1, new Vector2(1.1f, 1.1f));
                panelCoin.Bubble(2, 1, 0, 2);
                // A new best detours through NEW_RECORD before ECHO, and the best is stored for
                // this difficulty.
                if (highScore[difficulty] < score) {
                    subScene            = SCENE.NEW_RECORD;
                    highScore[difficulty] = score;
                }
                // The stored best is reported, not the score of this run.
                Ranking.ReportScore(LEADERBOARD[difficulty], highScore[difficulty]);
                SaveData();
                Sound.Play(SE.RESULT_SCORE);
            }
            break;
        case SCENE.NEW_RECORD:
            sceneCount += Time.deltaTime;
            if (1 <= sceneCount) {
                subScene = SCENE.ECHO;
                sceneCount = 0;
                rawResultNew.gameObject.SetActive(true);
                GameObject effect = Instantiate(PfPrtNewRecord) as GameObject;
                effect.transform.position = rawResultNew.gameObject.GetComponent<RectTransform>().position + new Vector3(0, 0, -3);
                Sound.Play(SE.HIGH_SCORE);
            }
            break;
        case SCENE.ECHO:
            sceneCount += Time.deltaTime;
            if (2 <= sceneCount) {
                subScene = SCENE.FIN;
                sceneCount = 0;
				MIO.VideoRecordEnd();
                buttonResultBack.interactable = buttonResultShare.interactable = true;
                // The video button unlocks only when a recording is available.
                if (MIO.recordPlayVideo)  buttonResultVideo.interactable = true;
				advertise.Show();


            }
            break;
        case SCENE.FIN:
            sceneCount += Time.deltaTime;
            // The leaderboard button unlocks once a score report succeeds.
            if (Ranking.successReport && !buttonResultLeaderboard.interactable) buttonResultLeaderboard.interactable = true;
            break;
        }
    }
	/// <summary>
	/// Shows a hint balloon on scrSignboard[1] and switches to HINT. Unless flgFrc is set, an
	/// already-seen hint returns false and does nothing, which callers use to try the next hint;
	/// otherwise the hint is marked seen and the method returns true.
	/// </summary>
	public static bool ToHint(Hint hnt, Vector3 pos, GameObject obj, bool flgFrc)
	{
		if (flgHint[(int)hnt] && !flgFrc) return false;
		
		beforeScene = scene;
		scene = SCENE.HINT;
		IsPause = true;
		sceneCount = 0;
		
		string mat = "";
		float  height = 0;
		switch (hnt) {
		case Hint.BOMB:
			mat = "Bomb"; break;
		case Hint.BOMB_TIME:
			mat = "BombTime"; break;
		case Hint.BOMB_TOUCH:
			mat = "BombTouch"; break;
		case Hint.CANT_KILL:
			mat = "CantKill"; break;
		case Hint.COIN:
			mat = "Coin"; break;
		case Hint.THROUGH:
			mat = "Through"; break;
		case Hint.EDGE:
			mat = "Edge"; break;
		case Hint.HEAD:
			mat = "Head"; break;
		case Hint.LEVEL_UP:
			mat = "LevelUp"; break;
		case Hint.NINJA:
			mat = "Ninja"; height = 0.75f; break;
		case Hint.SWAP:
			mat = "Swap"; break;
		}
		// The balloon is anchored to obj when one is given, otherwise to pos; only NINJA sets a
		// height, which selects the overload that takes a pivot of (0.5, height).
		if (obj == null) {
			if (height == 0) { 
				MUI.BalloonSetup(scrSignboard[1], mat, pos, 6);
			} else {
				MUI.BalloonSetup(scrSignboard[1], mat, new Vector2(0.5f, height), pos, 6);
			}
		} else {
			if (height == 0) { 
				MUI.BalloonSetup(scrSignboard[1], mat, obj, 6);
			} else {
				MUI.BalloonSetup(scrSignboard[1], mat, new Vector2(0.5f, height), obj, 6);
			}
		}
		Sound.Play(Sound.SE.TIPS);
		flgHint[(int)hnt] = true;
		return true;
	}
	/// <summary>
	/// Taps are ignored for the first 5 seconds; after that the tap indicator appears and a release
	/// returns to beforeScene.
	/// </summary>
	void Update_Hint()
	{
		sceneCount += Time.deltaTime;
		if (sceneCount <= 5.0f) return;
		
		if (!indicatorTap.enabled) indicatorTap.SetActive(true);
		
		if (Input.GetMouseButtonUp(0)) {
			IsPause = false;
			touchLock = 0.25f;
			scene = beforeScene;
			scrSignboard[1].Init();
			indicatorTap.SetActive(false);
			Sound.Play(Sound.SE.CLICK);
			MUI.FadeIn(1.0f, Color.white);
		}
	}
	/// <summary>
	/// Sleeps the balls and shows the pause canvas; Update returns right after Update_Pause, so no
	/// cursor, hit or spawn work runs while paused.
	/// </summary>
	static void ToPause()
	{
		scene        = SCENE.PAUSE;
		SleepAllObject();
		canvasPause.FadeIn();
		Sound.Play(Sound.SE.PAUSE);
	}
	/// <summary>
	/// Continue restores GAME and wakes the balls; GiveUp opens a confirm dialog, and Update_GUI
	/// sends a confirmed give-up to ToTitle.
	/// </summary>
	void Update_Pause()
	{
		switch (canvasPause.GetPushButton()) {
		case "GiveUp":
			MUI.DialogSetup("ConfirmGiveup", Localize.GetText("ConfirmGiveup"), "MyDialog", new string[]{ "{Yes", "{No(120)|" });
			Sound.Play(Sound.SE.DECIDE);
			break;
		case "Continue":
			canvasPause.FadeOut();
			Sound.Play(Sound.SE.DECIDE);
			menuButton.Release();
			touchLock = 0.25f;
			scene = SCENE.GAME;
			WakeUpAllObject();
			break;
		}
	}
	/// <summary>
	/// Records the current scene so closing help can return there, clears any hint balloon and
	/// sleeps the balls.
	/// </summary>
	public static void ToHelp()
	{
		beforeScene = scene;
		scene = SCENE.HELP;
		scrSignboard[1].Init();
		indicatorTap.SetActive(false);
		SleepAllObject();
		MUI.DialogSetup("Help", "", "MyHelp", new string[]{ "@Close" });
		Sound.Play(Sound.SE.PAUSE);

		advertise.Hide();
	}
	/// <summary>
	/// Opens the quit dialog; Update_GUI calls ToQuit when the first entry is chosen.
	/// </summary>
	public static void ToSystemMenu()
	{
		quitButton.Push();
		Sound.Play(Sound.SE.PAUSE);
		MUI.DialogSetup("SystemMenu", Localize.GetText("QuitMenu"), "MyDialog", new string[]{ "{Yes", "{No(120)|" });
	}
	public static void ToTorvirioMenu()
	{
		moaiButton.Push();
		Sound.Play(Sound.SE.PAUSE);
		MUI.DialogSetup("TorvirioMenu", Localize.GetText("AppTitle") + " ver " + version, "MyDialog", new string[]{ "{Back", "{Help(120)|", "-", "@Share", "@TorvirioReview", "@TorvirioCatalog(120)|" });
	}
	public static void ToLanguageChange()
	{
		moaiButton.Push();
		Sound.Play(Sound.SE.PAUSE);
		MUI.DialogSetup("Language", "", "MyDialog", new string[]{ "English", "日本語(80)|", "-", "Español", "Français(80)|", "-", "Indonesia", "中文(简体)(80)|", "-", "中文(繁體)", "한국어(80)|", "-", "@Cancel(80)|" });
	}
	/// <summary>
	/// Update then counts one second in QUIT before calling Application.Quit.
	/// </summary>
	public static void ToQuit()
	{
		scene = SCENE.QUIT;
		MUI.FadeOut(1.0f, Color.black);
	}
	/// <summary>
	/// Builds two timed signboard scripts. scrSignboard[0] shows the start or rank-up banner with a
	/// period of 1 second at the difficulty's first level and 4 otherwise, and Update_Generate
	/// waits on this signboard's IsPeriod. scrSignboard[1] slides in the level image named with two
	/// digits, plus "s" at the start level, so level 6 on normal gives Introduce/Level_06s.
	/// </summary>
	static void TelopLevelStart(int lvl)
	{
		float period = 4.0f;
		if (lvl == startLevel[difficulty]) {
			scrSignboard[0].SetMaterial("GameStart" + Localize.footer);
			period = 1.0f;
		} else {
			
			scrSignboard[0].SetMaterial("RankUp" + Localize.footer);
		}
		scrSignboard[0].Init(new Vector3(0.5f, 0.5f, 10.0f));
		scrSignboard[0].SetScaleFitX(0.9f);
		scrSignboard[0].AddFadeIn(0, 0);
		scrSignboard[0].AddSound(0.5f, SE.START);
		scrSignboard[0].AddZoom(3.5f, 1.5f, new Vector3(1.5f, 1.5f, 1.5f));
		scrSignboard[0].AddRotate(3.5f, 2.0f, new Vector3(0, 0, 45));
		scrSignboard[0].AddFadeOut(4.0f, 1.0f);
		scrSignboard[0].AddPeriod(period);
		scrSignboard[0].AddEnd(5);
		if (lvl == startLevel[difficulty]) {
			scrSignboard[1].SetMaterial("Introduce/Level_" + lvl.ToString("00") + "s");
		} else {
			scrSignboard[1].SetMaterial("Introduce/Level_" + lvl.ToString("00"));
		}
		scrSignboard[1].Init(new Vector3(1.5f, 0.4f, 10.0f));
		scrSignboard[1].SetScaleFitX(0.9f);
		scrSignboard[1].AddFadeIn(0, 0);
		scrSignboard[1].AddMove(0, 0.5f, new Vector3(0.5f, 0.4f, 10.0f));
		scrSignboard[1].AddMove(4, 1.0f, new Vector3(0.5f, 0.3f, 10.0f));
		scrSignboard[1].AddFadeOut(4.5f, 0.5f);
		scrSignboard[1].AddEnd(5);
	}
	/// <summary>
	/// Starts at 1, but LevelChange only ever sets it to a value from 3 to 10.
	/// </summary>
	static int level = 1;
    /// <summary>
    /// Ends the current combo, praising it by tier: 5 or more gives Good, 10 Great, 15 Fantastic
    /// and 20 Marvelous; for example, combo 12 picks tier 1 and plays sound COMBO + 1.
    /// </summary>
    public static void ComboReset()
    {
        int lvl = -1;
        string msg = "";
        if (20 <= combo) { lvl = 3; msg = "Marvelous!"; }
        else if (15 <= combo) { lvl = 2; msg = "Fantastic!"; }
        else if (10 <= combo) { lvl = 1; msg = "Great!"; }
        else if ( 5 <= combo) { lvl = 0; msg = "Good!"; }
        if (0 <= lvl) {
            Sound.Play(SE.COMBO + lvl);
            Popup scrPop = (Instantiate(PfPopComboPraise) as GameObject).GetComponent<Popup>();
            scrPop.Set(new Vector2(1, 0.9f), msg);
        }
        combo = 0;
        // Setting -1 keeps the timer at or below zero, so this method runs again each frame; with
        // combo at 0 those later calls show nothing.
        comboCount = -1;
    }
    /// <summary>
    /// The first hit only starts the timer; from the second hit on, old counters tagged Combo are
    /// destroyed and a new "n Hit!" popup is spawned.
    /// </summary>
    public static void ComboUp()
    {
        combo++;
        comboCount = COMBO_INTERVAL;
        if (combo <= 1) return;

        foreach(GameObject objCount in GameObject.FindGameObjectsWithTag("Combo")) {
            Destroy(objCount);
        }
        
        Popup scrPop = (Instantiate(PfPopCombo) as GameObject).GetComponent<Popup>();
        scrPop.Set(new Vector2(0, 0.9f), combo.ToString() + " Hit!");
    }
    /// <summary>
    /// Adds addCoin and clamps the total at MAX_COINS, then formats it with thousands separators,
    /// for example 12345 becomes "12,345".
    /// </summary>
    public static void CoinsDisp(int addCoin)
	{
		coins = Mathf.Min(coins + addCoin, MAX_COINS);
		if (Localize.language == SystemLanguage.Japanese) {
			txtCoins.text = coins.ToString("#,##0") + "両";
		} else {
			txtCoins.text = "●" + coins.ToString("#,##0");
		}
	}
	/// <summary>
	/// Spawns the sword effect at the view center at z = -4 with a random start rotation between
	/// angA and angB degrees, converted to radians for the particle system.
	/// </summary>
	public static void DispDamageBySword(float angA, float angB)
	{
		Vector3 wld = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
		GameObject newObj = Instantiate(PfPrtBySword) as GameObject;
		newObj.transform.position = new Vector3(wld.x, wld.y, -4);
		newObj.GetComponent<ParticleSystem>().startRotation = Random.Range(angA * Mathf.Deg2Rad, angB * Mathf.Deg2Rad);
		Sound.Play(SE.DAMAGE_BY_SWORD);
	}
	/// <summary>
	/// Same as the sword effect, but with a start rotation drawn from 0 to 360.
	/// </summary>
	public static void DispDamageByShuriken()
	{
		Vector3 wld = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
		GameObject newObj = Instantiate(PfPrtByShuriken) as GameObject;
		newObj.transform.position = new Vector3(wld.x, wld.y, -4);
		newObj.GetComponent<ParticleSystem>().startRotation = Random.Range(0.0f, 360.0f);
		
		Sound.Play(SE.DAMAGE_BY_SHURIKEN);
	}
	static Text txtLevel;
	/// <summary>
	/// Rows are indexed by level - 3 and give the color count, head rate, bomb rate and bomb cap;
	/// color count rises from 3 at level 3 to 10 at level 10, which matches the ten ninja entries.
	/// </summary>
	void DataSet()
	{
		int cnt = 0;
		SetStageData(cnt++, 3, 0.0f  , 20.0f, 10);
		SetStageData(cnt++, 4, 0.0f  , 15.0f, 9 );
		SetStageData(cnt++, 5, 0.0f  , 10.0f, 9 );
		SetStageData(cnt++, 6, 3.0f  , 10.0f, 8 );
		SetStageData(cnt++, 7, 4.0f  , 10.0f, 8 );
		SetStageData(cnt++, 8, 5.0f  , 10.0f, 7 );
		SetStageData(cnt++, 9, 6.0f  , 10.0f, 7 );
		SetStageData(cnt++, 10, 7.0f  , 10.0f, 7 );
		
	}
	/// <summary>
	/// The stage title is looked up as "Stage1" to "Stage8" from the zero-based row number.
	/// </summary>
	void SetStageData(int num, int cols, float rateHead, float rateBomb, int maxBomb)
	{
		dataStage dat = new dataStage();
		dat.colors   = cols;
		dat.rateHead = rateHead;
		dat.rateBomb = rateBomb;
		dat.maxBomb  = maxBomb;

		dat.Title = Localize.GetText("Stage" + (num + 1).ToString());
		stage[num] = dat;
	}
	/// <summary>
	/// Expects lvl from 3 to 10; LevelChange checks that range before calling.
	/// </summary>
	static void SetStageParameter(int lvl)
	{
		nowColors       = stage[lvl - MIN_LEVEL].colors;
		stageRateHead   = stage[lvl - MIN_LEVEL].rateHead;
		stageRateBomb   = stage[lvl - MIN_LEVEL].rateBomb;
		stageMaxBomb    = stage[lvl - MIN_LEVEL].maxBomb;
	}
	/// <summary>
	/// Schedules one notification 4 to 7 days ahead, since the integer range excludes 8, at a
	/// random hour from 8 to 20 and minute from 0 to 59; MyNotify.locked stops it from being
	/// scheduled twice, and stays clear if Schedule fails.
	/// </summary>
	public static void SetLocalNotification()
	{
		if (MyNotify.locked) return;

		System.DateTime next = System.DateTime.Now.AddDays(Random.Range(4, 8));
		next = new System.DateTime(next.Year, next.Month, next.Day, Random.Range(8, 21), 0, 0);
		next = next.AddMinutes(Random.Range(0, 60));
		string ticker = Localize.GetTextMulti("NotifyTicker");
		string body   = Localize.GetTextMulti("NotifyBody"  );
		if (!MyNotify.Schedule(0, next, ticker, body, 0)) return;
		print (ticker + "/" + body + "(" + next.ToString() + ")");
		MyNotify.locked = true;
	}
	/// <summary>
	/// Fills in the short link, and also the rounded score unless the text is for the first share.
	/// </summary>
	static string GetTweetText(bool flg1st)
	{
		string txt = "";
		if (flg1st) {
			txt = Localize.GetText("TweetText1st");
		} else {
			txt = Localize.GetText("TweetText");
		}
		txt = txt.Replace("<%%Url>", MIO.GetShortUrl());
		if (flg1st) return txt;
		txt = txt.Replace("<%%Score>", score.ToString("0"));
		return txt;
	}
	
	/// <summary>
	/// Each sound id is registered with a resource path and two float parameters; the four combo
	/// sounds fill the slots after COMBO that ComboReset plays.
	/// </summary>
	public static void SetSound()
	{
		Sound.Set(SE.CHAIN_SELECT		, "ChainSelect", 1.0f, 1.0f);
		Sound.Set(SE.CHAIN_ITEM			, "ChainItem", 1.0f, 1.0f);
		Sound.Set(SE.ERASURE			, "Erasure", 1.0f, 1.0f);
		Sound.Set(SE.SWAP				, "Swap", 1.0f, 1.0f);
		Sound.Set(SE.BUMP				, "Bump", 1.0f, 1.0f);
		Sound.Set(SE.GAME_OVER			, "GameOver", 1.0f, 1.0f);
		Sound.Set(SE.GAME_OVER_START	, "GameOverStart", 1.0f, 1.0f);
		Sound.Set(SE.GAME_OVER_START_BEEP, "GameOverStartBeep", 1.0f, 1.0f);
		Sound.Set(SE.SLASH				, "Slash", 1.0f, 1.0f);
		Sound.Set(SE.ENEMY_DEAD			, "EnemyDead", 5.0f, 1.0f);
		Sound.Set(SE.ENEMY_DEAD_HEAD	, "EnemyDeadHead", 1.0f, 1.0f);
		Sound.Set(SE.EXPLOSION			, "Explosion", 1.0f, 1.0f);
		Sound.Set(SE.HEAL				, "Heal", 1.0f, 1.0f);
		Sound.Set(SE.HIGH_SCORE			, "HighScore", 1.0f, 1.0f);
		Sound.Set(SE.ESCAPE_BOMB		, "EscapeBomb", 1.0f, 1.0f);
		Sound.Set(SE.DAMAGE_BY_SWORD	, "DamageBySword", 1.0f, 1.0f);
		Sound.Set(SE.DAMAGE_BY_SHURIKEN	, "DamageByShuriken", 1.0f, 1.0f);
		Sound.Set(SE.COIN_SMALL			, "Coin/Coin_Small", 1.0f, 1.0f);
		Sound.Set(SE.COIN_MIDDLE		, "Coin/Coin_Middle", 1.0f, 1.0f);
		Sound.Set(SE.COIN_LARGE			, "Coin/Coin_Large", 1.0f, 1.0f);
		Sound.Set(SE.TITLE_CALL			, "TitleCall", 1.0f, 1.0f);
		Sound.Set(SE.START				, "StageStart", 0.7f, 1.0f);
		Sound.Set(SE.EXPLODE_BOMB		, "ExplodeBomb", 1.0f, 1.0f);
		Sound.Set(SE.RESULT_COIN_LEVEL	, "ResultCoinLevel", 1.0f, 1.0f);
		Sound.Set(SE.RESULT_SCORE		, "ResultScore", 1.0f, 1.0f);
		Sound.Set(SE.BOMB_COUNT			, "BombCount", 1.0f, 1.0f);
		Sound.Set(SE.FUZZ				, "Fuzz", 1.0f, 1.0f);
		Sound.Set(SE.COMBO + 0			, "Combo/0_Good", 1.0f, 1.0f);
		Sound.Set(SE.COMBO + 1			, "Combo/1_Great", 1.0f, 1.0f);
		Sound.Set(SE.COMBO + 2			, "Combo/2_Fantastic", 1.0f, 1.0f);
		Sound.Set(SE.COMBO + 3			, "Combo/3_Marvelous", 1.0f, 1.0f);
	}
	public static void SetMusic()
	{
		Music.Set(BGM.TITLE, "Title", 1.0f, 1.0f, true);
		Music.Set(BGM.BGM, "BGM", 1.0f, 1.0f, true);
	}

	
	//-----------------------------------------------------------------------------------------------
	//	セーブ/ロード
	//-----------------------------------------------------------------------------------------------
	static void SaveData()
	{
		// High scores are saved per difficulty and each hint flag as 0 or 1 under "Hint n".
		PlayerPrefs.SetInt("HighScore_Easy"	, highScore[0]);
		PlayerPrefs.SetInt("HighScore_Normal", highScore[1]);
		PlayerPrefs.SetInt("HighScore_Hard"	, highScore[2]);

		for (int inx = 0; inx < flgHint.Length; inx++) {
			PlayerPrefs.SetInt("Hint " + inx.ToString(), System.Convert.ToInt32(flgHint[inx]));
		}
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Missing keys read as 0, so a fresh install starts with zero high scores and no hints seen.
	/// </summary>
	static void LoadData()
	{
		highScore[0]	= PlayerPrefs.GetInt("HighScore_Easy", 0);
		highScore[1]	= PlayerPrefs.GetInt("HighScore_Normal", 0);
		highScore[2]	= PlayerPrefs.GetInt("HighScore_Hard", 0);
		for (int inx = 0; inx < flgHint.Length; inx++) {
			flgHint[inx] = System.Convert.ToBoolean(PlayerPrefs.GetInt("Hint " + inx.ToString(), 0));
		}
	}

	//-----------------------------------------------------------------------------------------------
	//	汎用
	//-----------------------------------------------------------------------------------------------
	static int score = 0;
	/// <summary>
	/// Best score per difficulty, indexed like LEADERBOARD.
	/// </summary>
	static int[] highScore = new int[3];
	static int coins = 0;
	public static int chainCount = 0;
	//Hints
	public static bool[] flgHint = new bool[(int)Hint.MAX];
	public static bool flagBGM = true;

	/// <summary>
	/// Clears every hint flag and saves at once, so all hints show again.
	/// </summary>
	static void InitHint()
	{
		for (int inx = 0; inx < flgHint.Length; inx++) {
			flgHint[inx] = false;
		}
		SaveData();
	}
	/// <summary>
	/// True as soon as any hint flag is set.
	/// </summary>
	static bool CheckHinted()
	{
		for (int inx = 0; inx < flgHint.Length; inx++) {
			if (flgHint[inx]) return true;
		}
		return false;
	}
}
