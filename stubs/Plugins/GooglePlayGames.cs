// Stands in for the Google Play Games plugin (sign-in and leaderboards) here: no plugin exists in this build.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {

public class PlayGamesPlatform : Local {
	static PlayGamesPlatform instance;
	public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
	PlayGamesPlatform() { user.signsIn = true; }
	// Makes it Social.Active: its local user signs in
	public static PlayGamesPlatform Activate()
	{
		Social.Active = Instance;
		return Instance;
	}
	public void ShowLeaderboardUI(string leaderboardId) { Host.Print("social: leaderboard " + leaderboardId); }
	public void SignOut()
	{
		user.authenticated = false;
		Host.Print("social: signed out");
	}
}

}
