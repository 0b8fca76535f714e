// Stands in for Unity's UI (UnityEngine.UI Text, Button, RawImage; UnityEngine.Events) here: no Unity exists in this build.
using System.Collections.Generic;

namespace UnityEngine.Events {

public delegate void UnityAction();

public class UnityEvent {
	internal List<UnityAction> calls = new List<UnityAction>();
	public void AddListener(UnityAction call) { calls.Add(call); }
	public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
}

}

namespace UnityEngine.UI {

public class Text : MonoBehaviour {
	public string text = "";
	public Color color = new Color(50 / 255f, 50 / 255f, 50 / 255f, 1);
}

public class RawImage : MonoBehaviour {
	public Texture texture;
}

public class Button : MonoBehaviour {
	public bool interactable = true;
	public ButtonClickedEvent onClick = new ButtonClickedEvent();
	public class ButtonClickedEvent : Events.UnityEvent { }
	/// <summary>
	/// A clone keeps the listeners added at run time, while Unity's Instantiate copies only
	/// persistent listeners.
	/// </summary>
	internal override void Cloned()
	{
		base.Cloned();
		ButtonClickedEvent e = new ButtonClickedEvent();
		e.calls.AddRange(onClick.calls);
		onClick = e;
	}
}

}
