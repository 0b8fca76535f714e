// Stands in for the Unity player's own loop (scene load, frames, messages): the host drives it; not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

/// <summary>
/// Drives the frame loop that the host calls, imitating Unity's player loop with differences.
/// Unlike Unity, physics runs after Update, not before it. No FixedUpdate, LateUpdate, OnEnable or
/// OnDisable is ever sent. A coroutine that yields anything other than WaitForEndOfFrame resumes on
/// the next frame, whatever delay that value stands for in Unity.
/// </summary>
public static class Host {
	public static System.IO.TextWriter output = Console.Out;	// every line the stand-in prints
	public static string resourcesFolder;						// Resources.Load fallback: path + ".txt" -> TextAsset
	public static Func<string, Object> placeholder;				// the host's blank art, asked after registered paths
	public static bool quitRequested;							// set by Application.Quit()

	internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
	internal static List<GameObject> objects = new List<GameObject>();		// creation order, prefabs too
	internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
	internal static List<Object> doomed = new List<Object>();
	internal static bool loaded;
	internal static int frame;
	internal static double clock;	// unscaled seconds
	static List<Coroutine> nextFrame = new List<Coroutine>(), endOfFrame = new List<Coroutine>();
	static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

	// Resources.Load(path) returns it; a GameObject becomes a prefab (out of the scene, with its children)
	public static void Register(string path, Object asset)
	{
		assets[path] = asset;
		if (asset is GameObject go) MarkPrefab(go.transform);
	}
	static void MarkPrefab(Transform t)
	{
		t.gameObject.prefab = true;
		foreach (Transform child in t.children) MarkPrefab(child);
	}

	// Scene load: Awake every active scene object made so far
	public static void Load()
	{
		loaded = true;
		foreach (MonoBehaviour b in behaviours.ToArray())
			if (!b.awoken && !b.destroyed && InScene(b.gameObject) && b.gameObject.activeInHierarchy) Awake(b);
	}

	// One frame: input edges, deltaTime, Start, Update, physics, end-of-frame coroutines, destroys
	public static void Step(float seconds)
	{
		frame++;
		clock += seconds;
		Time.deltaTime = seconds * Time.timeScale;
		Input.Next();
		MonoBehaviour[] list = behaviours.ToArray();
		foreach (MonoBehaviour b in list) {
			if (b.started || !Runs(b)) continue;
			b.started = true;
			if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
		}
		foreach (MonoBehaviour b in list) if (b.started && Runs(b)) Call(b, "Update");
		Resume(nextFrame, true);
		Physics.Simulate(Time.deltaTime);
		Resume(endOfFrame, false);
		DestroyDoomed();
	}

	public static List<GameObject> Objects() { return objects.FindAll(InScene); }
	public static void SetMouse(Vector3 screenPosition, bool held) { Input.nextMouse = screenPosition; Input.nextHeld = held; }
	public static void SetKey(KeyCode key, bool held) { if (held) Input.nextKeys.Add(key); else Input.nextKeys.Remove(key); }

	// OnApplicationPause(paused) then OnApplicationFocus(!paused) to every active behaviour
	public static void Pause(bool paused)
	{
		foreach (MonoBehaviour b in behaviours.ToArray()) if (Runs(b)) Call(b, "OnApplicationPause", paused);
		foreach (MonoBehaviour b in behaviours.ToArray()) if (Runs(b)) Call(b, "OnApplicationFocus", !paused);
	}
	// OnApplicationQuit to every active behaviour, then PlayerPrefs written
	public static void Quit()
	{
		foreach (MonoBehaviour b in behaviours.ToArray()) if (Runs(b)) Call(b, "OnApplicationQuit");
		PlayerPrefs.Save();
	}

	//-------------------------------------------------------------------------------------------------
	internal static void Print(string line) { output.WriteLine(line.Replace("\n", " / ")); }	// one line an event
	internal static bool InScene(GameObject go) { return !go.destroyed && !go.prefab; }
	static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && InScene(b.gameObject) && b.gameObject.activeInHierarchy; }

	internal static void Awake(MonoBehaviour b)
	{
		b.awoken = true;
		Call(b, "Awake");
	}
	internal static void AwakeTree(GameObject go)
	{
		if (!loaded || !InScene(go) || !go.activeInHierarchy) return;
		foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b && !b.awoken && !b.destroyed) Awake(b);
		foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
	}

	// A message by name, as Unity finds it (private too); an exception is printed and play goes on
	internal static object Call(MonoBehaviour b, string message, params object[] args)
	{
		Type type = b.GetType();
		if (!methods.TryGetValue((type, message), out MethodInfo m)) {
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == message && mi.GetParameters().Length <= args.Length) { m = mi; break; }
			methods[(type, message)] = m;
		}
		if (m == null) return null;
		try {
			return m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
		} catch (TargetInvocationException e) {
			Error(e.InnerException);
			return null;
		}
	}
	static void Error(Exception e)
	{
		MethodBase at = e.TargetSite;
		Print("error: " + e.GetType().Name + ": " + e.Message + (at == null ? "" : " (" + at.DeclaringType?.Name + "." + at.Name + ")"));
	}

	internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
	{
		Coroutine c = new Coroutine { owner = owner, routine = routine };
		Advance(c);
		return c;
	}
	static void Advance(Coroutine c)
	{
		if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) return;
		try {
			if (!c.routine.MoveNext()) return;
		} catch (Exception e) {
			Error(e);
			return;
		}
		c.frame = frame;
		if (c.routine.Current is WaitForEndOfFrame) endOfFrame.Add(c);
		else nextFrame.Add(c);
	}
	static void Resume(List<Coroutine> list, bool earlierFramesOnly)
	{
		List<Coroutine> due = list.FindAll(c => !earlierFramesOnly || c.frame < frame);
		list.RemoveAll(due.Contains);
		foreach (Coroutine c in due) Advance(c);
	}

	static void DestroyDoomed()
	{
		for (int i = 0; i < doomed.Count; i++) Kill(doomed[i]);
		doomed.Clear();
		objects.RemoveAll(go => go.destroyed);
		behaviours.RemoveAll(b => b.destroyed);
	}
	static void Kill(Object o)
	{
		if (o.destroyed) return;
		if (o is GameObject go) {
			foreach (Component c in go.components.ToArray()) if (!(c is Transform)) Kill(c);
			foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
			go.destroyed = go.transform.destroyed = true;
			go.transform.parent?.children.Remove(go.transform);
		} else if (o is Component c) {
			if (c is Transform) return;
			if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		} else {
			o.destroyed = true;
		}
	}

	//-------------------------------------------------------------------------------------------------
	// Instantiate: name + "(Clone)", tag, layer, active state, transform, children, components with their field values
	internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
	{
		GameObject from = original is Component oc ? oc.gameObject : original as GameObject;
		if ((object)from == null) return original.Copy();
		Dictionary<Object, Object> map = new Dictionary<Object, Object>();
		GameObject root = CloneTree(from, null, map);
		root.name = from.name + "(Clone)";
		root.transform.localPosition = position ?? from.transform.position;
		if (rotation != null) root.transform.localEulerAngles = rotation.Value.Euler();
		foreach (Object o in map.Values) if (o is Component c && !(c is Transform)) Remap(c, map);
		AwakeTree(root);
		return map[original];
	}
	static GameObject CloneTree(GameObject from, Transform parent, Dictionary<Object, Object> map)
	{
		GameObject go = new GameObject(from.name, from.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
		go.tag = from.tag;
		go.layer = from.layer;
		go.active = from.active;
		Transform t = go.transform;
		t.localPosition = from.transform.localPosition;
		t.localScale = from.transform.localScale;
		t.localEulerAngles = from.transform.localEulerAngles;
		if (parent != null) {
			t.parentT = parent;
			parent.children.Add(t);
		}
		map[from] = go;
		map[from.transform] = t;
		foreach (Component c in from.components) {
			if (c is Transform) continue;
			Component copy = (Component)c.Copy();
			copy.gameObject = go;
			copy.Cloned();
			go.components.Add(copy);
			if (copy is MonoBehaviour b) behaviours.Add(b);
			map[c] = copy;
		}
		foreach (Transform child in from.transform.children) CloneTree(child.gameObject, t, map);
		return go;
	}
	// Each clone gets its own arrays; references into the original hierarchy point to the clones
	static void Remap(Component c, Dictionary<Object, Object> map)
	{
		for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				object v = f.GetValue(c);
				if (v is Array a) {
					Array copy = (Array)a.Clone();
					if (copy.Rank == 1)
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object ne)) copy.SetValue(ne, i);
					f.SetValue(c, copy);
				} else if (v is Object ov && map.TryGetValue(ov, out Object nv)) {
					f.SetValue(c, nv);
				}
			}
		}
	}
}

}
