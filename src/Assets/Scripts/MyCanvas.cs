using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// On each canvas: shows and hides it with a fade, tells which button was pushed, localizes its texts.
public class MyCanvas : MonoBehaviour
{
	const float FADE_TIME = 0.25f;
	string pushed = "";
	List<Text> texts;		// its texts and their keys
	List<string> keys;
	float alpha = 1, fadeTo = 1;

	void Awake()
	{
		texts = new List<Text>();
		keys  = new List<string>();
		foreach (Button btn in GetComponentsInChildren<Button>(true)) {
			string nam = btn.gameObject.name;
			btn.onClick.AddListener(() => { if (!MUI.IsDialog) pushed = nam; });	// a dialog blocks the canvas
		}
		ReAwake();
		ReStart();
	}
	void Update()
	{
		if (alpha == fadeTo) return;
		float step = Time.deltaTime / FADE_TIME;
		alpha = alpha < fadeTo ? Mathf.Min(alpha + step, fadeTo) : Mathf.Max(alpha - step, fadeTo);
		SetAlpha(alpha);
		if (alpha <= 0) gameObject.SetActive(false);
	}
	void SetAlpha(float a)
	{
		foreach (Text txt in GetComponentsInChildren<Text>(true)) {
			txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, a);
		}
	}

	// Name of the button clicked since the last call ("ButtonStartEasy" -> "StartEasy", "Button_Back" -> "Back"), else ""
	public string GetPushButton()
	{
		string nam = pushed;
		pushed = "";
		if (nam.StartsWith("Button")) nam = nam.Substring(6);
		if (nam.StartsWith("_")) nam = nam.Substring(1);
		return nam;
	}

	public void FadeIn()
	{
		gameObject.SetActive(true);
		ReStart();	// a language chosen while hidden
		pushed = "";
		alpha  = 0;
		fadeTo = 1;
		SetAlpha(alpha);
	}
	public void FadeOut()
	{
		fadeTo = 0;
	}
	public void Disable()
	{
		gameObject.SetActive(false);
		alpha = fadeTo = 1;
	}

	// Remembers each text as first written, its Localize key ("" for texts the game fills in)
	public void ReAwake()
	{
		foreach (Text txt in GetComponentsInChildren<Text>(true)) {
			if (texts.Contains(txt)) continue;
			texts.Add(txt);
			keys.Add(txt.text);
		}
	}
	// Shows their texts in the language now loaded
	public void ReStart()
	{
		for (int i = 0; i < texts.Count; i++) {
			if (keys[i] != "") texts[i].text = Localize.GetText(keys[i]);
		}
	}
}
