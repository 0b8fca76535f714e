// Stands in for Unity's Object, GameObject, Component, Behaviour and MonoBehaviour here: no Unity exists in this build.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

/// <summary>
/// GameObjects and behaviours register themselves with Host as they are made, and Host decides when
/// they wake, update and are removed. After the scene is loaded, SetActive(true) and AddComponent
/// send Awake straight away. Destroy only queues an object, so it still compares unequal to null
/// until Host.Step ends that frame.
/// </summary>
public class Object {
	static int lastId;
	internal int id = ++lastId;
	internal bool destroyed;	// set at the end of the frame Destroy was called in
	string objName;
	public virtual string name { get { return objName; } set { objName = value; } }

	// A destroyed object equals null, as in Unity.
	public static bool operator ==(Object a, Object b)
	{
		bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
		return an || bn ? an && bn : ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public static implicit operator bool(Object o) { return !(o == null); }
	public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
	public override int GetHashCode() { return id; }

	public static Object Instantiate(Object original) { return Host.Clone(original, null, null); }
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
	// Removed at the end of the frame (OnDestroy called then); null is accepted.
	public static void Destroy(Object obj)
	{
		if ((object)obj != null && !obj.destroyed) Host.doomed.Add(obj);
	}

	/// <summary>
	/// This is a shallow copy. Apart from the arrays that Host.Remap replaces, reference fields
	/// such as lists stay shared with the original, whereas Unity's Instantiate gives the clone its
	/// own copies of serialized lists.
	/// </summary>
	internal virtual Object Copy()
	{
		Object o = (Object)MemberwiseClone();
		o.id = ++lastId;
		o.destroyed = false;
		return o;
	}
}

public sealed class GameObject : Object {
	public string tag = "Untagged";
	public int layer;
	internal bool active = true, prefab;
	internal List<Component> components = new List<Component>();
	public Transform transform { get; private set; }

	public GameObject(string name, params Type[] components)
	{
		this.name = name;
		transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
		transform.gameObject = this;
		this.components.Add(transform);
		Host.objects.Add(this);
		foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
	}

	public GameObject gameObject { get { return this; } }
	public bool activeSelf { get { return active; } }
	public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
	public void SetActive(bool value)
	{
		if (active == value) return;
		active = value;
		if (value) Host.AwakeTree(this);
	}

	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public Component AddComponent(Type type)
	{
		Component c = (Component)Activator.CreateInstance(type, true);
		c.gameObject = this;
		components.Add(c);
		if (c is MonoBehaviour mb) {
			Host.behaviours.Add(mb);
			if (Host.loaded && !prefab && activeInHierarchy) Host.Awake(mb);
		}
		return c;
	}
	public T GetComponent<T>()
	{
		foreach (Component c in components) if (c is T t) return t;
		return default(T);
	}
	public T[] GetComponents<T>()
	{
		List<T> list = new List<T>();
		foreach (Component c in components) if (c is T t) list.Add(t);
		return list.ToArray();
	}
	public T[] GetComponentsInChildren<T>(bool includeInactive = false)
	{
		List<T> list = new List<T>();
		Collect(list, includeInactive);
		return list.ToArray();
	}
	void Collect<T>(List<T> list, bool includeInactive)
	{
		if (!includeInactive && !activeInHierarchy) return;
		foreach (Component c in components) if (c is T t) list.Add(t);
		foreach (Transform child in transform.children) child.gameObject.Collect(list, includeInactive);
	}

	// Among active scene objects
	public static GameObject Find(string name)
	{
		foreach (GameObject go in Host.objects) if (Host.InScene(go) && go.activeInHierarchy && go.name == name) return go;
		return null;
	}
	public static GameObject[] FindGameObjectsWithTag(string tag)
	{
		List<GameObject> list = new List<GameObject>();
		foreach (GameObject go in Host.objects) if (Host.InScene(go) && go.activeInHierarchy && go.tag == tag) list.Add(go);
		return list.ToArray();
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform { get { return gameObject.transform; } }
	public string tag { get { return gameObject.tag; } }
	public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
	public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	internal virtual void Cloned() { }	// after MemberwiseClone by Instantiate
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, started;
	internal override void Cloned() { awoken = started = false; }
	public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
	public static void print(object message) { Host.Print("log: " + message); }
}

public sealed class Coroutine {
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal int frame;
}

public sealed class WaitForEndOfFrame { }

}
