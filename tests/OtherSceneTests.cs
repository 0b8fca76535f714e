using UnityEngine;
using Xunit;

// Components of the game's other scenes and tools, run through the stand-in as those scenes would run them.
public class OtherSceneTests : IDisposable
{
	readonly StringWriter said = new StringWriter();
	readonly List<GameObject> before = Host.Objects();
	public OtherSceneTests() { Host.output = said; }
	public void Dispose()
	{
		foreach (GameObject obj in Host.Objects().Except(before)) UnityEngine.Object.Destroy(obj);	// what the test made steps no more
		Host.Step(0);
		Assert.DoesNotContain("error: ", said.ToString());	// no script failed
	}

	static GameObject Made(string name, params System.Type[] components)
	{
		GameObject obj = new GameObject(name);
		foreach (System.Type type in components) {
			if (obj.AddComponent(type) is Renderer look) look.material = new Material(Shader.Find("Standard"));
		}
		return obj;
	}

	[Fact]
	public void MovieCursorSavesAScreenshotOnF()
	{
		App app = new App();
		string o = app.Do("wait 0.1\nkey F");
		// "screenshot: " is 12 characters long, so Substring(12) leaves only the file path, which
		// must lie in the save folder with the Ss_ prefix.
		string file = o.Split('\n').First(l => l.StartsWith("screenshot: ")).Substring(12);
		Assert.StartsWith(Path.Combine(app.save, "Ss_"), file);
		Assert.True(File.Exists(file));
	}

	[Fact]
	public void MySpritePlaysItsGridPatternBackAndForth()
	{
		GameObject obj = Made("Sprite", typeof(Renderer), typeof(MySprite));
		Host.Load();
		MySprite sprite = obj.GetComponent<MySprite>();
		// A 2 by 2 grid sets the texture scale to 0.5 on each axis. Each 0.125-second step equals
		// the frame time, so every step advances one frame. The offsets read back walk frames 0,
		// 1, 2, 1, 0: top left, top right, bottom left, top right, top left.
		sprite.setTableByGrid(2, 2);
		sprite.setPatternPingpong(3, 0.125f);
		sprite.Play();
		var seen = new List<Vector2>();
		for (int i = 0; i < 5; i++) {
			Host.Step(0.125f);
			seen.Add(obj.GetComponent<Renderer>().material.mainTextureOffset);
		}
		Assert.Equal(new[] { new Vector2(0, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0, 0), new Vector2(0.5f, 0.5f), new Vector2(0, 0.5f) }, seen);
		Assert.Equal(new Vector2(0.5f, 0.5f), obj.GetComponent<Renderer>().material.mainTextureScale);
	}

	[Fact]
	public void SleepViewDimsABodyThatSleepsAndRestoresOneThatWakes()
	{
		GameObject obj = Made("Body", typeof(Renderer), typeof(Rigidbody), typeof(SphereCollider), typeof(SleepView));
		Host.Load();
		Material mat = obj.GetComponent<Renderer>().material;
		// The colour is read after each 0.02-second step. It is white while awake, halves every
		// channel including alpha while the body sleeps, and is white again after WakeUp.
		obj.GetComponent<Rigidbody>().WakeUp();
		Host.Step(0.02f);
		Assert.Equal(Color.white, mat.GetColor("_Color"));
		obj.GetComponent<Rigidbody>().Sleep();
		Host.Step(0.02f);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), mat.GetColor("_Color"));
		obj.GetComponent<Rigidbody>().WakeUp();
		Host.Step(0.02f);
		Assert.Equal(Color.white, mat.GetColor("_Color"));
	}

	[Fact]
	public void MyMemoryShowsTheProcessMemoryOnItsTextAndOutlines()
	{
		GameObject obj = Made("Memory", typeof(GUIText));
		// Four outline children take the parent's text. The fourth, GetChild(3), must match the
		// parent exactly.
		for (int i = 0; i < 4; i++) Made("Outline_" + i, typeof(GUIText)).transform.parent = obj.transform;
		obj.AddComponent<MyMemory>();
		Host.Load();
		Host.Step(0.02f);
		string text = obj.GetComponent<GUIText>().text;
		// The text has two lines, mono and total, each showing used and total kilobytes with a
		// one-decimal percentage. [.,] accepts either decimal separator, whatever the culture.
		Assert.Matches(@"^mono:[\d.,]+/[\d.,]+ kb\(\d+[.,]\d%\)\ntotal:[\d.,]+/[\d.,]+ kb\(\d+[.,]\d%\)\n$", text);
		Assert.Equal(text, obj.transform.GetChild(3).GetComponent<GUIText>().text);
	}

	[Fact]
	public void PopupFadesInRisesZoomsOutAndGoes()
	{
		GameObject obj = Made("Popup", typeof(GUIText), typeof(Popup));
		Host.Load();
		Popup pop = obj.GetComponent<Popup>();
		// Fade in, no rise effect, zoom out. Checks fall at 0.25 seconds (alpha partway), 2.25
		// seconds (risen just above 0.5), 5 seconds (scale shrinking) and 5.5 seconds (the object
		// destroyed).
		pop.SetEffect(Popup.EFFECT.FADE, Popup.EFFECT.NOP, Popup.EFFECT.ZOOM);
		pop.Set(new Vector2(0.5f, 0.5f), "Hi");
		Host.Step(0.25f);
		Host.Step(0.0f);
		float alpha = obj.GetComponent<GUIText>().color.a;
		Assert.InRange(alpha, 0.01f, 0.99f);
		for (int i = 0; i < 8; i++) Host.Step(0.25f);
		Assert.InRange(obj.transform.position.y, 0.501f, 0.55f);
		for (int i = 0; i < 11; i++) Host.Step(0.25f);
		Assert.InRange(obj.transform.localScale.x, 0.01f, 0.99f);
		for (int i = 0; i < 2; i++) Host.Step(0.25f);
		Assert.True(obj == null);
	}
}
