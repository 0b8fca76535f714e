// Stands in for Unity's Resources, TextAsset and PlayerPrefs here: no Unity exists in this build.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

public class TextAsset : Object {
	public string text { get; private set; }
	internal TextAsset(string text) { this.text = text; }
}

public static class Resources {
	// What the host registered, else its placeholder art, else the file under Host.resourcesFolder (.txt), else null
	public static Object Load(string path)
	{
		if (Host.assets.TryGetValue(path, out Object asset) && asset != null) return asset;
		asset = Host.placeholder?.Invoke(path);
		if (asset != null) return Host.assets[path] = asset;
		string file = Host.resourcesFolder == null ? null : Path.Combine(Host.resourcesFolder, path + ".txt");
		if (file != null && File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		return null;
	}
	/// <summary>
	/// In this stub it does nothing and returns void, unlike Unity, which frees unreferenced assets
	/// and returns an AsyncOperation.
	/// </summary>
	public static void UnloadUnusedAssets() { }
}

// Kept in PlayerPrefs.txt under Application.persistentDataPath: read on first use, written on Save() and on quit
public static class PlayerPrefs {
	static Dictionary<string, object> prefs;
	static string folder;

	static Dictionary<string, object> Prefs {
		get {
			if (prefs != null && folder == Application.persistentDataPath) return prefs;
			prefs = new Dictionary<string, object>();
			folder = Application.persistentDataPath;
			string file = FilePath();
			if (file != null && File.Exists(file))
				foreach (string line in File.ReadAllLines(file)) {
					string[] part = line.Split('\t');
					if (part.Length != 3) continue;
					prefs[part[1]] = part[0] == "i" ? int.Parse(part[2]) : part[2];
				}
			return prefs;
		}
	}
	static string FilePath() { return folder == null ? null : Path.Combine(folder, "PlayerPrefs.txt"); }

	public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
	public static void SetInt(string key, int value) { Prefs[key] = value; }
	public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
	public static void SetString(string key, string value) { Prefs[key] = value; }
	public static void Save()
	{
		string file = FilePath();
		if (prefs == null || file == null) return;
		Directory.CreateDirectory(folder);
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, object> p in prefs) lines.Add((p.Value is int ? "i\t" : "s\t") + p.Key + "\t" + p.Value);
		File.WriteAllLines(file, lines);
	}
}

}
