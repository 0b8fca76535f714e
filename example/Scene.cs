// The host's part (what the Unity editor held): the game's scene, its prefabs and blank placeholder art.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole game in code: it registers every prefab with Host under a resource path,
/// creates the cameras, canvases, managers and walls, and calls Host.Load only after all of them
/// exist.
/// </summary>
static class Scene
{
	/// <summary>
	/// Coins get their own layer so collisions can be switched off for them. Ninjas and bombs stay
	/// on layer 0, and the walls use the field layer.
	/// </summary>
	const int LAYER_COIN = 8, LAYER_FIELD = 9;

	// Builds every prefab and the scene, then loads it (Awake).
	public static void Build()
	{
		// Placeholder is handed to Host before any Resources.Load call below (in Look and Art)
		// runs.
		Host.placeholder = Placeholder;
		Physics.IgnoreLayerCollision(LAYER_COIN, 0);	// coins fall through the ninjas to the floor
		// Coins also pass through one another, so they don't pile up on each other while falling.
		Physics.IgnoreLayerCollision(LAYER_COIN, LAYER_COIN);
		Prefabs();

		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographicSize = 5;
		// With half-height 5 and centre y 5, an orthographic view spans y 0 to 10.
		cam.transform.position = new Vector3(0, 5, -10);

		// A Text's second argument is a Localize key that MyCanvas translates. An empty key marks
		// text the game fills in. MyCanvas.GetPushButton drops the "Button" prefix and one "_", so
		// "ButtonStartEasy" reports "StartEasy".
		GameObject title = Canvas("TitleCanvas",
			Text("Text_Title", "AppTitle", 0, 9),
			Button("ButtonStartEasy", "Easy", -2, 6), Text("Text_HighScoreEasy", "", 2, 6),
			Button("ButtonStartNormal", "Normal", -2, 5), Text("Text_HighScoreNormal", "", 2, 5),
			Button("ButtonStartHard", "Hard", -2, 4), Text("Text_HighScoreHard", "", 2, 4),
			Button("ButtonHelp", "Help", -2, 1), Button("ButtonSetting", "Setting", 0, 1), Button("ButtonLanguage", "Language", 2, 1),
			Ui("PanelStart", 6, 2.5f), Ui("PanelFinal", -6, 2.5f));
		// "Text_Level" also appears under ResultCanvas. The name is only unique within its own
		// canvas.
		GameObject play = Canvas("PlayCanvas", Text("Text_Coins", "", -3, 11), Text("Text_Level", "", 3, 11));
		GameObject pause = Canvas("PauseCanvas", Text("Text_Pause", "Pause", 0, 8),
			Button("ButtonGiveUp", "GiveUp", 0, 5), Button("ButtonContinue", "Continue", 0, 3));
		GameObject result = Canvas("ResultCanvas",
			Panel("PanelCoin", 8, Text("Text_CoinLabel", "Coins", -2, 8), Text("Text_Coin", "", 2, 8)),
			Panel("PanelLevel", 6.5f, Text("Text_LevelLabel", "Rank", -2, 6.5f), Text("Text_Level", "", 2, 6.5f)),
			Panel("PanelScore", 5, Text("Text_ScoreLabel", "Score", -2, 5), Text("Text_Score", "", 2, 5)),
			RawImage("RawImage_New", "NewRecord", 3, 4),
			Button("Button_Back", "Back", -2, 2), Button("Button_Leaderboard", "Leaderboard", 2, 2),
			Button("Button_Video", "Video", -2, 1), Button("Button_Share", "Share", 2, 1));

		// All four canvases reach Game inactive, because Canvas hides each one.
		Game game = new GameObject("Game").AddComponent<Game>();
		game.TitleCanvas = title;
		game.PlayCanvas = play;
		game.PauseCanvas = pause;
		game.ResultCanvas = result;
		new GameObject("Sound").AddComponent<Sound>();
		new GameObject("Music").AddComponent<Music>();
		new GameObject("Notify").AddComponent<MyNotify>().idList = new int[] { 1 };
		new GameObject("Ads").AddComponent<MyAdMob>();
		new GameObject("ScreenFit").AddComponent<ScreenFit>();
		new GameObject("MyTouch").AddComponent<MyTouch>();
		new GameObject("Cursor");
		GameObject movie = new GameObject("MovieCursor");
		movie.AddComponent<GUITexture>();
		// The cursor art comes in two frames, normal and pushed, in that order.
		movie.AddComponent<MovieCursor>().texture = new Texture2D[] { Art("Texture/Cursor"), Art("Texture/CursorPush") };

		GameObject field = new GameObject("Field");
		// The floor is 10 wide and spans y -1.5 to -0.5. The side walls are centred at x ±4 and 1
		// wide, so their inner faces sit at ±3.5. Each wall is 20 high around y 6, spanning -4 to
		// 16.
		Wall(field, "Floor", 0, -1, 10, 1);
		Wall(field, "WallLeft", -4, 6, 1, 20);
		Wall(field, "WallRight", 4, 6, 1, 20);
		// The 8:12 scale sets the shape that MUI.BgAdjustToFullScreen keeps when it grows BG to
		// cover the view.
		Look("BG", null).transform.localScale = new Vector3(8, 12, 1);
		Look("BG_Title", null);
		Look("Deep", null);
		Host.Load();
	}

	static void Prefabs()
	{
		Register("PreFab/Signboard/Signboard_XY", Look("Signboard_XY", null, typeof(Signboard)));
		foreach (string nam in new string[] { "Quit", "Moai", "MenuUl", "HelpUr" }) {
			GameObject corner = Ui(nam, 0, 0);
			// Button is added before CornerButton because CornerButton's Awake looks up the Button
			// on the same object.
			corner.AddComponent<Button>();
			corner.AddComponent<CornerButton>();
			Register("PreFab/CornerButton/" + nam, corner);
		}
		GameObject tap = new GameObject("Tap");
		tap.AddComponent<GUITexture>();
		tap.AddComponent<Indicator>();
		Register("PreFab/Indicator/Tap", tap);

		Register("PreFab/Ball/Ninja", Body("Ninja", 0, Ball.TYPE.NINJA, Look("Eye", null), Look("Face", null), Look("Fur", null)));
		string[] coin = { "0001", "0005", "0010", "0100", "1000" };
		for (int i = 0; i < coin.Length; i++) {
			// This relies on the coin types following COIN_0001 in the same order as the array.
			// For example, "0010" at index 2 gets COIN_0001 + 2.
			Register("PreFab/Ball/Coin_" + coin[i], Body("Coin_" + coin[i], LAYER_COIN, Ball.TYPE.COIN_0001 + i));
			Register("PreFab/Escape/CoinGet_" + coin[i], Escape("CoinGet_" + coin[i], "Coin"));
		}
		GameObject fuse = new GameObject("Fuse");
		// The spark becomes a child of the fuse, and the fuse a child of the bomb, so both move
		// with the ball.
		Effect("Spark").transform.parent = fuse.transform;
		GameObject bomb = Body("Bomb", 0, Ball.TYPE.BOMB, fuse);
		Register("PreFab/Ball/Bomb", bomb);
		Register("PreFab/Escape/EscapeBomb", Escape("EscapeBomb", "Bomb"));
		GameObject intro = Look("NinjaIntro", null, typeof(Intro), Look("Eye", null), Look("Face", null), Look("Fur", null));
		GameObject plate = Look("NamePlate", null);
		intro.tag = plate.tag = "Falls";	// the parade leaves with the title: a game's start clears what falls
		Register("PreFab/Ball/NinjaIntro", intro);
		Register("PreFab/NamePlate", plate);
		Register("PreFab/Shadow", Look("Shadow", null));
		Register("PreFab/HeadMark", Look("HeadMark", null));

		// The countdown digits are registered as Count_1 to Count_9.
		for (int i = 1; i <= 9; i++) Register("Particle/CountDown/Count_" + i, Effect("Count_" + i));
		foreach (string nam in new string[] { "Touch", "Damage/BySword", "Damage/ByShuriken", "CountDown", "ExplodeShrink",
				"BombExplode", "BombIgnite", "ChainStart", "ChainSelected", "Slash", "Blood", "VanishFur", "VanishHead",
				"Bound", "Swap", "GetCoin", "Gui/ResultDisp", "Gui/NewRecord" }) {
			// The object is named after the last path segment, so "Damage/BySword" becomes
			// "BySword". A name with no '/' gives LastIndexOf -1, so the whole name is kept.
			Register("Particle/" + nam, Effect(nam.Substring(nam.LastIndexOf('/') + 1)));
		}
		Register("PreFab/Popup/Combo", Popup("Combo", "Combo"));
		// Only the Combo popup carries a tag of its own; the praise popup is left "Untagged".
		Register("PreFab/Popup/ComboPraise", Popup("ComboPraise", "Untagged"));
	}

	// Blank art: a material, a sound or a white texture named by the path without its first folder.
	static Object Placeholder(string path)
	{
		// The first folder is dropped: "Texture/Cursor" gives "Cursor", and
		// "Material/Signboard/Balloon/X" gives "Signboard/Balloon/X". A path with no '/' keeps its
		// whole text.
		string nam = path.Substring(path.IndexOf('/') + 1);
		Object art = null;
		if (path.StartsWith("Material/")) art = new Material(Shader.Find("Standard"));
		else if (path.StartsWith("Sound/") || path.StartsWith("Music/")) art = AudioClip.Create(nam, 1, 1, 44100, false);
		else if (path.StartsWith("Texture/")) {
			// Every texture is a 128 by 32 white rectangle, whatever its name.
			Texture2D tex = new Texture2D(128, 32);
			Color[] white = new Color[128 * 32];
			for (int i = 0; i < white.Length; i++) white[i] = Color.white;
			tex.SetPixels(white);
			art = tex;
		}
		// Any other prefix gives null, and null is what the caller receives.
		if (art != null) art.name = nam;
		return art;
	}
	/// <summary>
	/// The cast result is null when nothing loads under the path.
	/// </summary>
	static Texture2D Art(string path) { return (Texture2D)Resources.Load(path); }

	static void Register(string path, GameObject prefab) { Host.Register(path, prefab); }

	static GameObject Look(string nam, GameObject parent, System.Type script = null, params GameObject[] children)
	{
		GameObject obj = new GameObject(nam);
		// Every visible object loads its material from "Material/" plus its own name, so objects
		// with the same name share the same art path.
		obj.AddComponent<Renderer>().material = (Material)Resources.Load("Material/" + nam);
		if (script != null) obj.AddComponent(script);
		foreach (GameObject child in children) child.transform.parent = obj.transform;
		if (parent != null) obj.transform.parent = parent.transform;
		return obj;
	}
	static GameObject Body(string nam, int layer, Ball.TYPE type, params GameObject[] children)
	{
		// A Body is a Look with a Ball script plus physics. The Rigidbody makes it fall, and the
		// SphereCollider lets the walls, the MyTouch raycast and other balls hit it.
		GameObject obj = Look(nam, null, typeof(Ball), children);
		obj.tag = "Falls";
		obj.layer = layer;
		obj.AddComponent<Rigidbody>();
		obj.AddComponent<SphereCollider>();
		obj.GetComponent<Ball>().type = type;
		return obj;
	}
	static GameObject Escape(string nam, string type)
	{
		GameObject obj = Look(nam, null, typeof(Escape));
		obj.tag = "Effect";
		obj.GetComponent<Escape>().type = type;
		return obj;
	}
	static GameObject Effect(string nam)
	{
		GameObject obj = new GameObject(nam);
		obj.tag = "Effect";
		obj.AddComponent<ParticleSystem>();
		return obj;
	}
	static GameObject Popup(string nam, string tag)
	{
		GameObject obj = new GameObject(nam);
		obj.tag = tag;
		obj.AddComponent<GUIText>();
		obj.AddComponent<Popup>();
		return obj;
	}
	static void Wall(GameObject field, string nam, float x, float y, float w, float h)
	{
		GameObject obj = new GameObject(nam);
		obj.layer = LAYER_FIELD;
		// The unit BoxCollider is stretched by the transform's scale, so a wall's collider is w by
		// h.
		obj.AddComponent<BoxCollider>();
		obj.transform.position = new Vector3(x, y, 0);
		obj.transform.localScale = new Vector3(w, h, 1);
		obj.transform.parent = field.transform;
	}

	// UI: world-placed objects with a RectTransform, as on a camera-space canvas.
	static GameObject Ui(string nam, float x, float y)
	{
		GameObject obj = new GameObject(nam, typeof(RectTransform));
		obj.transform.position = new Vector3(x, y, 0);
		return obj;
	}
	static GameObject Text(string nam, string key, float x, float y)
	{
		GameObject obj = Ui(nam, x, y);
		// The key stays in Text.text. MyCanvas.ReAwake records it, and ReStart replaces it with
		// the translation.
		obj.AddComponent<Text>().text = key;
		return obj;
	}
	static GameObject Button(string nam, string key, float x, float y)
	{
		GameObject obj = Ui(nam, x, y);
		obj.AddComponent<Button>();
		// The label child is named "Text" and placed at the button's own position, so it sits on
		// top of the button.
		Text("Text", key, x, y).transform.parent = obj.transform;
		return obj;
	}
	static GameObject RawImage(string nam, string art, float x, float y)
	{
		GameObject obj = Ui(nam, x, y);
		obj.AddComponent<RawImage>().texture = Art("Texture/" + art);
		return obj;
	}
	static GameObject Panel(string nam, float y, params GameObject[] children)
	{
		GameObject obj = Ui(nam, 0, y);
		// MyGuiEffect lets the game shake or wobble the panel.
		obj.AddComponent<MyGuiEffect>();
		foreach (GameObject child in children) child.transform.parent = obj.transform;
		return obj;
	}
	static GameObject Canvas(string nam, params GameObject[] children)
	{
		// Children were placed in world space before being parented. Unity's parent setter keeps
		// world positions, so they stay where they were built.
		GameObject obj = Ui(nam, 0, 5.25f);
		obj.AddComponent<MyCanvas>();
		foreach (GameObject child in children) child.transform.parent = obj.transform;
		// Deactivating the canvas after its children are attached hides the whole tree at once.
		// MyCanvas.FadeIn reactivates it.
		obj.SetActive(false);
		return obj;
	}
}
