using UnityEngine;
using UnityEngine.UI;

// A button in a corner of the screen (a UI Button on the same object).
public class CornerButton : MonoBehaviour
{
	Button cmpButton;
	bool clicked = false;

	void Awake()
	{
		cmpButton = GetComponent<Button>();
		cmpButton.onClick.AddListener(() => { if (!MUI.IsDialog) clicked = true; });	// a dialog blocks it
		gameObject.SetActive(false);	// hidden until the game shows it
	}

	// Call every frame: shows or hides it; true on the frame it was clicked while shown.
	public bool CallEveryFrame(bool show)
	{
		if (gameObject.activeSelf != show) gameObject.SetActive(show);
		bool ret = show && clicked;
		clicked = false;
		return ret;
	}
	// Held pressed (not clickable) while its dialog is open
	public void Push()
	{
		cmpButton.interactable = false;
	}
	public void Release()
	{
		cmpButton.interactable = true;
	}
}
