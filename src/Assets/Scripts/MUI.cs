using UnityEngine;
using UnityEngine.UI;

// Screen helpers: fade, camera fitting, toast, dialogs and balloons.
// One MUI object in the scene (made on first use) does their work every frame.
public class MUI : MonoBehaviour
{
	public enum PLANE { XY }				// the plane the game is played on
	public static PLANE planeMode = PLANE.XY;
	public static Vector2 defaultScreenSize = new Vector2(480, 800);
	public static float dpi { get { return Screen.dpi == 0 ? 160 : Screen.dpi; } }

	static MUI runner;
	// Fade
	static GUITexture fadeTex;
	static Color fadeColor = Color.black;
	static float fadeAlpha, fadeTo, fadeSpeed;
	// Toast
	const float TOAST_TIME = 2.0f;
	static Text toastText;
	static float toastCount;
	// Dialog
	static GameObject objDialog;
	public static string dialogKey = "";
	static int dialogPush = -1;
	// Balloon
	static string balloonLanguage = "(Eng)";
	static Signboard balloonBoard;
	static GameObject balloonTarget;
	static Vector3 balloonPos;
	static Vector2 balloonPivot;
	static float balloonCount;

	static void Run()
	{
		if (runner == null) runner = new GameObject("MUI").AddComponent<MUI>();
	}
	void Update()
	{
		if (fadeTex != null && fadeAlpha != fadeTo) {
			float step = fadeSpeed * Time.deltaTime;
			fadeAlpha = fadeAlpha < fadeTo ? Mathf.Min(fadeAlpha + step, fadeTo) : Mathf.Max(fadeAlpha - step, fadeTo);
			FadeApply();
		}
		if (toastText != null && toastText.gameObject.activeSelf) {
			toastCount -= Time.deltaTime;
			if (toastCount <= 0) toastText.gameObject.SetActive(false);
		}
		if (balloonTarget != null && balloonBoard != null) {
			balloonCount -= Time.deltaTime;
			if (balloonCount <= 0 || !balloonBoard.GetComponent<Renderer>().enabled) balloonTarget = null;
			else BalloonPlace();
		}
	}

	//-----------------------------------------------------------------------------------------------
	//	Screen
	//-----------------------------------------------------------------------------------------------
	// Orthographic main camera sized and centred so that the box a-b fits the screen
	public static void CameraAdjust(Vector3 a, Vector3 b)
	{
		Camera cam = Camera.main;
		cam.orthographicSize = Mathf.Max(Mathf.Abs(b.y - a.y) / 2, Mathf.Abs(b.x - a.x) / 2 / cam.aspect);
		cam.transform.position = new Vector3((a.x + b.x) / 2, (a.y + b.y) / 2, cam.transform.position.z);
	}
	// Scales the named object (keeping its shape) to cover what the camera sees
	public static void BgAdjustToFullScreen(string nam)
	{
		GameObject obj = GameObject.Find(nam);
		if (obj == null) return;
		Camera cam = Camera.main;
		float height = cam.orthographicSize * 2;
		Vector3 sc = obj.transform.localScale;
		float rate = Mathf.Max(height * cam.aspect / sc.x, height / sc.y);
		obj.transform.localScale = new Vector3(sc.x * rate, sc.y * rate, sc.z);
		obj.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y, obj.transform.position.z);
	}
	// Full-screen fade at speed alpha a second (1000 = at once): In clears it, Out covers the screen
	public static void FadeIn(float speed, Color col)
	{
		Fade(1, 0, speed, col);
	}
	public static void FadeOut(float speed, Color col)
	{
		Fade(fadeAlpha, 1, speed, col);
	}
	static void Fade(float fr, float to, float speed, Color col)
	{
		Run();
		if (fadeTex == null) {
			GameObject obj = new GameObject("Fade");
			obj.transform.position = new Vector3(0.5f, 0.5f, 100);	// over everything
			fadeTex = obj.AddComponent<GUITexture>();
		}
		fadeColor = col;
		fadeSpeed = speed;
		fadeTo    = to;
		fadeAlpha = 1000 <= speed ? to : fr;
		FadeApply();
	}
	static void FadeApply()
	{
		fadeTex.color   = new Color(fadeColor.r, fadeColor.g, fadeColor.b, fadeAlpha);
		fadeTex.enabled = 0 < fadeAlpha;
	}
	// A short message for a while
	public static void ShowToast(string txt)
	{
		Run();
		if (toastText == null) toastText = NewText("Toast", null, txt);
		toastText.text = txt;
		toastText.gameObject.SetActive(true);
		toastCount = TOAST_TIME;
	}
	static Text NewText(string nam, GameObject parent, string txt)
	{
		GameObject obj = new GameObject(nam);
		if (parent != null) obj.transform.parent = parent.transform;
		Text cmp = obj.AddComponent<Text>();
		cmp.text = txt;
		return cmp;
	}

	//-----------------------------------------------------------------------------------------------
	//	Dialog
	//-----------------------------------------------------------------------------------------------
	public static bool IsDialog { get { return objDialog != null; } }

	// Opens dialog key with a message; style names its look (Texture/<style>).
	// Entries: "{Key" or "@Key" the text of Key, else the entry itself; "(N)" at the end a width;
	// a last "|" ends the row; "-" a gap. Buttons are numbered from 0, named by the entry without marks.
	public static void DialogSetup(string key, string text, string style, string[] entries)
	{
		if (objDialog != null) Destroy(objDialog);
		objDialog = new GameObject("Dialog");
		objDialog.AddComponent<RawImage>().texture = Resources.Load("Texture/" + style) as Texture2D;
		NewText("Message", objDialog, text);
		dialogKey  = key;
		dialogPush = -1;

		float x = 0, y = -100;
		int num = 0;
		foreach (string entry in entries) {
			string nam = entry;
			bool rowEnd = nam.EndsWith("|");
			if (rowEnd) nam = nam.Substring(0, nam.Length - 1);
			float width = 100;
			int open = nam.LastIndexOf('('), w;
			if (0 < open && nam.EndsWith(")") && int.TryParse(nam.Substring(open + 1, nam.Length - open - 2), out w)) {
				width = w;
				nam = nam.Substring(0, open);
			}
			if (nam == "-") {
				y -= 20;
				continue;
			}
			string label = nam;
			if (nam.StartsWith("{") || nam.StartsWith("@")) {
				nam = nam.Substring(1);
				label = Localize.GetText(nam);
			}
			GameObject objButton = new GameObject(nam);
			objButton.transform.parent = objDialog.transform;
			objButton.transform.localPosition = new Vector3(x + width / 2, y, 0);
			int push = num++;
			objButton.AddComponent<Button>().onClick.AddListener(() => dialogPush = push);
			NewText("Text", objButton, label);
			x += width;
			if (rowEnd) {
				x = 0;
				y -= 60;
			}
		}
	}
	// "" until a button is pushed, then its number ("Cancel" by the back key); the dialog closes then
	public static string DialogUpdate()
	{
		if (objDialog == null) return "";
		string ret = "";
		if (0 <= dialogPush) {
			ret = dialogPush.ToString();
		} else if (Input.GetKeyDown(KeyCode.Escape)) {
			ret = "Cancel";
		}
		if (ret != "") {
			Destroy(objDialog);
			objDialog = null;
			dialogKey = "";
		}
		return ret;
	}
	// The same, and the corner button that opened it is released when it closes
	public static string DialogUpdate(CornerButton cb)
	{
		string ret = DialogUpdate();
		if (ret != "") cb.Release();
		return ret;
	}

	//-----------------------------------------------------------------------------------------------
	//	Balloon (art Material/Signboard/Balloon/<name><suffix> on a Signboard)
	//-----------------------------------------------------------------------------------------------
	// The language suffixes the balloon art has, "(Eng),(ES),..."; others use "(Eng)"
	public static void BalloonSetLanguage(string list)
	{
		balloonLanguage = list;
	}
	// Shows balloon nam for sec seconds at a world position, or following the target.
	// pivot: the point of the balloon put there (0,0 lower left .. 1,1 upper right; default its tail, bottom centre)
	public static void BalloonSetup(Signboard sb, string nam, Vector3 pos, float sec)
	{
		BalloonStart(sb, nam, new Vector2(0.5f, 0), pos, null, sec);
	}
	public static void BalloonSetup(Signboard sb, string nam, Vector2 pivot, Vector3 pos, float sec)
	{
		BalloonStart(sb, nam, pivot, pos, null, sec);
	}
	public static void BalloonSetup(Signboard sb, string nam, GameObject target, float sec)
	{
		BalloonStart(sb, nam, new Vector2(0.5f, 0), target.transform.position, target, sec);
	}
	public static void BalloonSetup(Signboard sb, string nam, Vector2 pivot, GameObject target, float sec)
	{
		BalloonStart(sb, nam, pivot, target.transform.position, target, sec);
	}
	static void BalloonStart(Signboard sb, string nam, Vector2 pivot, Vector3 pos, GameObject target, float sec)
	{
		Run();
		string footer = Localize.footer;	// "" Japanese
		if (footer != "" && !("," + balloonLanguage + ",").Contains("," + footer + ",")) footer = "(Eng)";
		sb.SetMaterial("Balloon/" + nam + footer);
		sb.Init(Camera.main.WorldToViewportPoint(pos));
		sb.AddFadeIn(0, 0);
		sb.AddEnd(sec);
		balloonBoard  = sb;
		balloonPivot  = pivot;
		balloonPos    = pos;
		balloonTarget = target;
		balloonCount  = sec;
		BalloonPlace();
	}
	static void BalloonPlace()
	{
		Vector3 pos = balloonTarget != null ? balloonTarget.transform.position : balloonPos;
		Vector3 sc  = balloonBoard.transform.localScale;
		balloonBoard.transform.position = new Vector3(pos.x + (0.5f - balloonPivot.x) * sc.x, pos.y + (0.5f - balloonPivot.y) * sc.y, pos.z - 6);	// before the effects
	}
}
