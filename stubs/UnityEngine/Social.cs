// Stands in for Unity's Social API (UnityEngine.SocialPlatforms, .GameCenter) here: no Unity exists in this build.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

public static class Social {
	public static ISocialPlatform Active = new Local();
	public static ILocalUser localUser { get { return Active.localUser; } }
	public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
	public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
}

}

namespace UnityEngine.SocialPlatforms {

public enum TimeScope { Today, Week, AllTime }

public interface ILocalUser {
	void Authenticate(Action<bool> callback);
	bool authenticated { get; }
	string userName { get; }
	string id { get; }
	bool underage { get; }
}

public interface ISocialPlatform {
	ILocalUser localUser { get; }
	void ReportScore(long score, string board, Action<bool> callback);
	void ReportProgress(string achievementID, double progress, Action<bool> callback);
	void ShowAchievementsUI();
}

// The plain local platform: its user does not sign in. Reports are kept and answered true only when signed in.
public class Local : ISocialPlatform {
	internal class User : ILocalUser {
		internal bool signsIn;
		public bool authenticated { get; internal set; }
		public string userName { get { return "Player"; } }
		public string id { get { return "1"; } }
		public bool underage { get { return false; } }
		public void Authenticate(Action<bool> callback)
		{
			authenticated = signsIn;
			if (signsIn) Host.Print("social: signed in " + userName);
			callback?.Invoke(signsIn);
		}
	}
	internal User user = new User();
	internal Dictionary<string, long> scores = new Dictionary<string, long>();
	internal Dictionary<string, double> progress = new Dictionary<string, double>();

	public ILocalUser localUser { get { return user; } }
	public void ReportScore(long score, string board, Action<bool> callback)
	{
		if (user.authenticated) {
			scores[board] = score;
			Host.Print("social: score " + board + " " + score);
		}
		callback?.Invoke(user.authenticated);
	}
	public void ReportProgress(string achievementID, double value, Action<bool> callback)
	{
		if (user.authenticated) {
			progress[achievementID] = value;
			Host.Print("social: achievement " + achievementID + " " + value.ToString(CultureInfo.InvariantCulture));
		}
		callback?.Invoke(user.authenticated);
	}
	public void ShowAchievementsUI() { Host.Print("social: achievements"); }
	public void ShowLeaderboardUI() { Host.Print("social: leaderboard all"); }
}

}

namespace UnityEngine.SocialPlatforms.GameCenter {

public class GameCenterPlatform {
	public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) { Host.Print("social: leaderboard " + (leaderboardID == "" ? "all" : leaderboardID)); }
	/// <summary>
	/// The value is ignored here, while Unity's GameCenterPlatform uses it to choose whether iOS
	/// shows its own banner when an achievement is completed.
	/// </summary>
	public static void ShowDefaultAchievementCompletionBanner(bool value) { }
}

}
