/*
 * Loads one language's Key=Text file from Resources and answers text lookups by key, falling back
 * to the key itself when it is missing. The language index comes from the saved "Language"
 * preference if it matches one of the names, else from the device language, else English. That
 * single index then picks the language value, the art footer and the file to read. The table is
 * loaded on the first GetText call, and is read again only when LoadLanguageFile is called with
 * reload true.
 */
using UnityEngine;
using System.Collections.Generic;

// 言語ファイル(Resources/Language/<Name>.txt)の読み込みと文言の取得
// 1行 Key=Text、空行と # や // で始まる行は読み飛ばす
public class Localize
{
	public static SystemLanguage language = SystemLanguage.English;
	public static string footer = "(Eng)";		// 言語別アートの末尾

	static Dictionary<string, string> texts = null;
	/// <summary>
	/// names, footers and languages are parallel arrays: index 2, for example, is the "Spanish"
	/// file, the "(ES)" footer and SystemLanguage.Spanish, and SystemIndex returns indexes into
	/// them.
	/// </summary>
	static string[] names = new string[] { "English", "Japanese", "Spanish", "French", "Indonesian", "Chinese_CN", "Chinese_TW", "Korean" };
	static string[] footers = new string[] { "(Eng)", "", "(ES)", "(FR)", "(ID)", "(CN)", "(TW)", "(KR)" };
	static SystemLanguage[] languages = new SystemLanguage[] {
		SystemLanguage.English, SystemLanguage.Japanese, SystemLanguage.Spanish, SystemLanguage.French,
		SystemLanguage.Indonesian, SystemLanguage.ChineseSimplified, SystemLanguage.ChineseTraditional, SystemLanguage.Korean };

	public static void LoadLanguageFile(bool reload)
	{
		if (texts != null && !reload) return;

		// 設定された言語、なければ端末の言語、どちらでもなければ英語
		int inx = System.Array.IndexOf(names, PlayerPrefs.GetString("Language", ""));
		if (inx < 0) inx = SystemIndex(Application.systemLanguage);
		// inx is always in range here, since IndexOf gives 0..7 for a match and SystemIndex only
		// returns 0..7.
		language = languages[inx];
		footer   = footers[inx];

		texts = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Language/" + names[inx]) as TextAsset;
		// The table is already replaced with an empty one, so after a missing file GetText returns
		// every key unchanged.
		if (asset == null) {
			Debug.LogError("Not found Language/" + names[inx]);
			return;
		}
		foreach (string raw in asset.text.Split('\n')) {
			// Dropping a trailing carriage return lets files with CRLF line ends parse the same as
			// LF ones.
			string line = raw.TrimEnd('\r');
			string head = line.TrimStart();
			if (head == "" || head.StartsWith("#") || head.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq < 0) continue;
			// The split is at the first '=', so "A=b=c" stores key "A" with value "b=c". Only the
			// key is trimmed, and a repeated key keeps its last value.
			texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
		}
	}
	static int SystemIndex(SystemLanguage sys)
	{
		switch (sys) {
		case SystemLanguage.Japanese:			return 1;
		case SystemLanguage.Spanish:			return 2;
		case SystemLanguage.French:				return 3;
		case SystemLanguage.Indonesian:			return 4;
		case SystemLanguage.Chinese:
		// Plain Chinese falls through to the simplified index.
		case SystemLanguage.ChineseSimplified:	return 5;
		case SystemLanguage.ChineseTraditional:	return 6;
		case SystemLanguage.Korean:				return 7;
		}
		// Any language not listed here uses index 0, English.
		return 0;
	}

	// 文言（なければキーそのもの）
	public static string GetText(string key)
	{
		LoadLanguageFile(false);
		string txt;
		return texts.TryGetValue(key, out txt) ? txt : key;
	}
	// 文中の \n を改行にした文言
	public static string GetTextMulti(string key)
	{
		// Turns the two characters backslash and n written in the file into a real line break.
		return GetText(key).Replace("\\n", "\n");
	}
}
