// Stands in for Unity's Transform and RectTransform here: no Unity exists in this build.
// Parents translate and scale their children; rotation is kept but not composed.
using System.Collections.Generic;

namespace UnityEngine {

public class Transform : Component {
	internal Transform parentT;
	internal List<Transform> children = new List<Transform>();
	Vector3 localPos, localScl = Vector3.one, euler;

	public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
	public Vector3 localScale { get { return localScl; } set { localScl = value; } }
	public Vector3 localEulerAngles { get { return euler; } set { euler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); } }
	/// <summary>
	/// This stub returns the local angles, while Unity's eulerAngles is the world rotation, which
	/// includes the parents'.
	/// </summary>
	public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
	public Vector3 lossyScale { get { return parentT == null ? localScl : Mul(parentT.lossyScale, localScl); } }
	public Vector3 position {
		get { return parentT == null ? localPos : parentT.position + Mul(parentT.lossyScale, localPos); }
		set { localPos = parentT == null ? value : Div(value - parentT.position, parentT.lossyScale); }
	}
	// Setting it keeps the world position and scale
	public Transform parent {
		get { return parentT; }
		set {
			Vector3 pos = position, scale = lossyScale;
			parentT?.children.Remove(this);
			parentT = value;
			value?.children.Add(this);
			position = pos;
			localScl = value == null ? scale : Div(scale, value.lossyScale);
		}
	}
	public int childCount { get { return children.Count; } }
	public Transform GetChild(int index) { return children[index]; }
	public Transform FindChild(string name)
	{
		foreach (Transform child in children) if (child.name == name) return child;
		return null;
	}
	public void Rotate(Vector3 eulers) { localEulerAngles = euler + eulers; }
	/// <summary>
	/// Adds axis.normalized times angle to the Euler angles, unlike Unity, which turns about the
	/// axis; for example, (0, 0, 1) and 90 adds 90 to z.
	/// </summary>
	public void Rotate(Vector3 axis, float angle) { Rotate(axis.normalized * angle); }

	static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
	static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }
}

public class RectTransform : Transform { }

}
