// The host's part: runs the frames, feeds touches and keys from commands, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Session
{
	/// <summary>
	/// One fixed step of a sixtieth of a second; "wait" turns seconds into frames at 60 a second,
	/// and frame times FRAME gives the clock printed by Show.
	/// </summary>
	const float FRAME = 1f / 60f;
	readonly TextWriter output;
	/// <summary>
	/// The last touched point, in viewport units 0..1; tap and drag release the button here, so it
	/// goes up where it last went down.
	/// </summary>
	Vector2 pointer = new Vector2(0.5f, 0.5f);
	/// <summary>
	/// Counts the steps that have run; it is used only for the time printed by Show.
	/// </summary>
	int frame;
	public bool over;

	public Session(string saveFolder, TextWriter output)
	{
		this.output = output;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;	// the phone's number format, the same on every machine
		Host.output = output;
		Directory.CreateDirectory(saveFolder);
		// A relative folder such as the default "save" is resolved against the current directory.
		Application.persistentDataPath = Path.GetFullPath(saveFolder);
		Host.resourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		// Touch scales viewport points by these sizes: 0.5, 0.25 becomes pixel 240, 200.
		Screen.width = 480;
		Screen.height = 800;
		Screen.dpi = 160;
		Scene.Build();
	}

	public static void Main(string[] args)
	{
		Session session = new Session(args.Length > 0 ? args[0] : "save", Console.Out);
		string line;
		while (!session.over && (line = Console.ReadLine()) != null) session.Command(line);
		session.End();
	}

	public void End()
	{
		// Makes End idempotent, so the call after the loop does nothing once "quit" has ended the
		// session.
		if (over) return;
		over = true;
		Host.Quit();
	}

	public void Command(string line)
	{
		// Text from '#' onward is ignored: "tap 0.5 0.2 # start" gives the words tap, 0.5 and 0.2.
		int cut = line.IndexOf('#');
		string[] word = (cut < 0 ? line : line.Substring(0, cut)).Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0) return;
		switch (word[0]) {
		case "seed": UnityEngine.Random.InitState(int.Parse(word[1])); break;
		// Seconds are rounded to whole frames: 0.5 gives 30 frames, and 0.01 gives 0.6, which
		// rounds to 1.
		case "wait": Frames((int)Math.Round(Number(word[1]) * 60)); break;
		case "frames": Frames(int.Parse(word[1])); break;
		case "tap":
			// A tap holds the button for one frame at the point, then releases it there for one
			// more frame.
			Touch(new Vector2(Number(word[1]), Number(word[2])), true, 1);
			Touch(pointer, false, 1);
			break;
		case "drag":
			// Each x y pair is held for 3 frames; a trailing odd value is skipped. "drag 0.1 0.1
			// 0.9 0.1" holds for 6 frames, then releases at 0.9, 0.1.
			for (int i = 1; i + 1 < word.Length; i += 2) Touch(new Vector2(Number(word[i]), Number(word[i + 1])), true, 3);
			Touch(pointer, false, 1);
			break;
		case "press": Press(string.Join(" ", word.Skip(1))); break;
		case "key":
			KeyCode key = Enum.Parse<KeyCode>(word[1]);
			// Down and up fall on separate frames, so the game sees both a press and a release.
			Host.SetKey(key, true);
			Frames(1);
			Host.SetKey(key, false);
			Frames(1);
			break;
		case "pause": Host.Pause(true); break;
		case "resume": Host.Pause(false); break;
		case "show": Show(); break;
		case "quit": End(); break;
		default: output.WriteLine("unknown command: " + word[0]); break;
		}
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	void Frames(int count)
	{
		// over is checked before every step, so a quit in the middle of a long wait skips the
		// remaining frames.
		for (int i = 0; i < count && !over; i++) {
			Host.Step(FRAME);
			frame++;
			// The flag is read after each step, so the step that asked to quit still counts toward
			// frame.
			if (Host.quitRequested) {
				output.WriteLine("quit");
				End();
			}
		}
	}

	void Touch(Vector2 viewport, bool held, int count)
	{
		pointer = viewport;
		// Viewport is scaled to pixels using the fixed screen size set in the constructor.
		Host.SetMouse(new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, 0), held);
		Frames(count);
	}

	// Clicks an active, interactable UI button by its name ("(Clone)" ignored), as a touch on it would.
	void Press(string name)
	{
		// The first match in Host.Objects order is clicked; any later buttons with the same name
		// are left alone.
		foreach (GameObject obj in Host.Objects()) {
			Button button = obj.GetComponent<Button>();
			if (obj.activeInHierarchy && button != null && button.interactable && Name(obj) == name) {
				// The listeners are called directly with no pointer involved, and one frame then
				// runs so the game can react.
				button.onClick.Invoke();
				Frames(1);
				return;
			}
		}
		output.WriteLine("no button to press: " + name);
	}

	/// <summary>
	/// Every "(Clone)" in the name is removed, not only one at the end.
	/// </summary>
	static string Name(GameObject obj) { return obj.name.Replace("(Clone)", ""); }
	static string Place(Vector3 viewport) { return string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1:0.00}", viewport.x, viewport.y); }
	/// <summary>
	/// Gives viewport x and y in 0..1 across the screen, with z as the distance from the camera.
	/// </summary>
	static Vector3 View(GameObject obj) { return Camera.main.WorldToViewportPoint(obj.transform.position); }

	void Show()
	{
		List<GameObject> all = Host.Objects().Where(o => o.activeInHierarchy).ToList();
		// 90 frames prints "-- 1.50 s --".
		output.WriteLine(string.Format(CultureInfo.InvariantCulture, "-- {0:0.00} s --", frame * FRAME));
		GameObject fade = all.Find(o => o.name == "Fade");
		if (fade != null && fade.GetComponent<GUITexture>().enabled) {
			Color c = fade.GetComponent<GUITexture>().color;
			// Colors whose channels sum to more than 1.5 are called white: (1,1,1) sums to 3, and
			// black sums to 0.
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "fade: {0} {1:0.00}", c.r + c.g + c.b > 1.5f ? "white" : "black", c.a));
		}
		foreach (GameObject canvas in all.Where(o => o.GetComponent<MyCanvas>() != null)) {
			output.WriteLine("canvas " + canvas.name);
			Widgets(canvas);
		}
		GameObject dialog = all.Find(o => o.name == "Dialog");
		if (dialog != null) {
			output.WriteLine("dialog " + MUI.dialogKey + " (" + dialog.GetComponent<RawImage>().texture.name + ")");
			Widgets(dialog);
		}
		GameObject toast = all.Find(o => o.name == "Toast");
		if (toast != null) output.WriteLine("toast: " + toast.GetComponent<Text>().text);
		string corners = string.Join(" ", all.Where(o => o.GetComponent<CornerButton>() != null)
			.Select(o => Name(o) + (o.GetComponent<Button>().interactable ? "" : " (pushed)")));
		if (corners != "") output.WriteLine("corner buttons: " + corners);
		// Indicators and popups store their place directly in viewport units, so their position is
		// printed as is, without View.
		foreach (GameObject tap in all.Where(o => o.GetComponent<Indicator>() != null)) output.WriteLine("tap indicator: " + Place(tap.transform.position));
		// A board whose renderer is hidden is skipped; the material folder prefix is removed from
		// its name.
		foreach (GameObject board in all.Where(o => o.GetComponent<Signboard>() != null && o.GetComponent<Renderer>().enabled)) {
			output.WriteLine("signboard: " + board.GetComponent<Renderer>().material.name.Replace("Signboard/", "") + " at " + Place(View(board)));
		}
		foreach (GameObject intro in all.Where(o => o.GetComponent<Intro>() != null)) output.WriteLine("parade: " + intro.name + " at " + Place(View(intro)));
		foreach (GameObject plate in all.Where(o => o.name == "NamePlate(Clone)")) output.WriteLine("name plate: " + plate.GetComponent<Renderer>().material.name.Replace("NamePlate/", "") + " at " + Place(View(plate)));
		foreach (GameObject pop in all.Where(o => o.GetComponent<Popup>() != null)) {
			output.WriteLine("popup: " + pop.GetComponent<GUIText>().text + " at " + Place(pop.transform.position));
		}
		// Only active objects tagged "Falls" that carry a Ball are counted.
		List<GameObject> field = all.Where(o => o.tag == "Falls" && o.GetComponent<Ball>() != null).ToList();
		if (field.Count > 0) output.WriteLine("field: " + field.Count);
		foreach (GameObject obj in field) {
			Ball ball = obj.GetComponent<Ball>();
			// A bomb shows its count rounded up (2.3 prints 3), a head ball shows "head", and
			// other balls show no mark.
			string mark = ball.type == Ball.TYPE.BOMB ? " " + (int)Math.Ceiling(ball.count) : ball.IsHead ? " head" : "";
			output.WriteLine("  " + obj.name + mark + " at " + Place(View(obj)));
		}
	}

	// The texts and buttons of a canvas or dialog; a button's label is its child text.
	void Widgets(GameObject root)
	{
		List<string> buttons = new List<string>();
		// Only active texts are listed, including one on root itself.
		foreach (Text text in root.GetComponentsInChildren<Text>(false)) {
			Transform parent = text.transform.parent;
			// && binds before ||: a text is skipped when it sits directly under a button, since it
			// is printed as that button's label, or when it is empty.
			if (parent != null && parent.GetComponent<Button>() != null || text.text == "") continue;
			output.WriteLine("  " + text.name + ": " + text.text.Replace("\n", " / "));
		}
		foreach (RawImage image in root.GetComponentsInChildren<RawImage>(false)) {
			// The root's own image is skipped because the dialog line in Show already prints it.
			if (image.gameObject != root) output.WriteLine("  " + image.name + ": " + image.texture.name);
		}
		foreach (Button button in root.GetComponentsInChildren<Button>(false)) {
			Text label = button.GetComponentsInChildren<Text>(false).FirstOrDefault();
			// The label is left out when it equals the name: a "Back" button labelled "Back"
			// prints [Back], while one labelled "Return" prints [Back: Return].
			string say = label == null || label.text == Name(button.gameObject) ? "" : ": " + label.text;
			buttons.Add("[" + Name(button.gameObject) + say + (button.interactable ? "" : " (off)") + "]");
		}
		if (buttons.Count > 0) output.WriteLine("  " + string.Join(" ", buttons));
	}
}
