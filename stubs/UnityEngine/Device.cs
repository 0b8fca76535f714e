// Stands in for Unity's Camera, Screen, Input, Time, Application, Debug, Handheld, SystemInfo and Profiler here: no Unity exists in this build.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

// Orthographic, looking along +z
public class Camera : Behaviour {
	/// <summary>
	/// Only an orthographic view is modelled here: viewport and world points map linearly around
	/// the camera position, ignoring its rotation, and ScreenPointToRay always points along +z.
	/// Unity also handles rotated and perspective cameras.
	/// </summary>
	public float orthographicSize = 5;
	static Camera main_;
	public static Camera main {	// the active object tagged MainCamera
		get {
			if (main_ != null && Host.InScene(main_.gameObject) && main_.gameObject.activeInHierarchy && main_.tag == "MainCamera") return main_;
			foreach (GameObject go in Host.objects)
				if (Host.InScene(go) && go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() != null) return main_ = go.GetComponent<Camera>();
			return null;
		}
	}
	public float aspect { get { return Screen.height == 0 ? 1 : (float)Screen.width / Screen.height; } }
	public Vector3 ViewportToWorldPoint(Vector3 v)
	{
		Vector3 c = transform.position;
		return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
	}
	public Vector3 WorldToViewportPoint(Vector3 w)
	{
		Vector3 c = transform.position;
		return new Vector3((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - c.y) / (2 * orthographicSize) + 0.5f, w.z - c.z);
	}
	public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Math.Max(1, Screen.width), s.y / Math.Max(1, Screen.height), s.z); }
	public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
	public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), new Vector3(0, 0, 1)); }
}

public static class Screen {
	public static int width, height;	// set by the host
	public static float dpi;
}

public enum KeyCode { Escape, Menu, Home, L, F, LeftShift }

// The host sets the state each frame (Host.SetMouse/SetKey); Step derives the edges
public static class Input {
	internal static Vector3 nextMouse, mouse;
	internal static bool nextHeld, held, down, up;
	internal static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
	internal static void Next()
	{
		down = nextHeld && !held;
		up = !nextHeld && held;
		held = nextHeld;
		mouse = nextMouse;
		lastKeys = keys;
		keys = new HashSet<KeyCode>(nextKeys);
	}
	public static Vector3 mousePosition { get { return mouse; } }
	/// <summary>
	/// Only button 0 is tracked in this stub, while Unity also reports buttons 1 and 2.
	/// </summary>
	public static bool GetMouseButton(int button) { return button == 0 && held; }
	public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
	public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
	public static bool GetKey(KeyCode key) { return keys.Contains(key); }
	public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
}

public static class Time {
	public static float deltaTime { get; internal set; }	// step x timeScale
	public static float timeScale = 1;
}

public enum RuntimePlatform { OSXEditor, IPhonePlayer, Android }
public enum SystemLanguage { Chinese, English, French, Indonesian, Japanese, Korean, Spanish, ChineseSimplified, ChineseTraditional }

public static class Application {
	/// <summary>
	/// Platform and language are fixed values in this stub (Android, English), unlike Unity, which
	/// reports the device the game runs on.
	/// </summary>
	public static RuntimePlatform platform = RuntimePlatform.Android;
	public static string persistentDataPath;	// set by the host
	public static SystemLanguage systemLanguage = SystemLanguage.English;
	public static void Quit() { Host.quitRequested = true; }
	public static void OpenURL(string url) { Host.Print("open: " + url); }
	// A real PNG of the blank screen under persistentDataPath
	public static void CaptureScreenshot(string filename, int superSize = 0)
	{
		int k = Math.Max(1, superSize);
		Texture2D shot = new Texture2D(Screen.width * k, Screen.height * k);
		shot.ReadPixels(new Rect(0, 0, shot.width, shot.height), 0, 0);
		string path = Path.GetFullPath(Path.Combine(persistentDataPath ?? ".", filename));
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, shot.EncodeToPNG());
		Host.Print("screenshot: " + path);
	}
}

public static class Debug {
	public static void Log(object message) { Host.Print("log: " + message); }
	public static void LogError(object message) { Host.Print("error: " + message); }
}

public static class Handheld {
	public static void Vibrate() { Host.Print("vibrate"); }
}

public static class SystemInfo {
	/// <summary>
	/// Always true in this stub, while Unity answers per device.
	/// </summary>
	public static bool supportsVibration { get { return true; } }
}

// The process's real memory figures
public static class Profiler {
	static uint U(long v) { return (uint)Math.Min(v, uint.MaxValue); }
	public static uint GetMonoUsedSize() { return U(GC.GetTotalMemory(false)); }
	public static uint GetMonoHeapSize() { return U(Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false))); }
	public static uint GetTotalAllocatedMemory() { return U(System.Diagnostics.Process.GetCurrentProcess().WorkingSet64); }
	public static uint GetTotalReservedMemory()
	{
		System.Diagnostics.Process p = System.Diagnostics.Process.GetCurrentProcess();
		return U(Math.Max(p.WorkingSet64, p.PrivateMemorySize64));
	}
}

}
