/*
 * Wraps the platform's social API for sign-in, leaderboards and achievements: Game Center on iOS,
 * Google Play Games otherwise. Sign-in must succeed first, because each show and report call
 * returns at once while successAuth is false. A failed sign-in stores UseSocial as false, which
 * stops later Auth calls on Android.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class Ranking
{
    public static bool successAuth;
    public static bool successReport;
    public static bool authing;
    public static bool useSocial = true;

    public static void Auth()
    {
        useSocial = MySys.Prefs_GetBool("UseSocial", true);
        // iOS ignores the stored choice and always attempts sign-in.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            useSocial = true;
        
        if (Application.platform == RuntimePlatform.Android && !useSocial)
            return;
        
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Social.localUser.Authenticate(ProcessAuthentication);
            return;
        }

        // Activate makes Google Play Games the active Social platform, which the Android casts
        // below rely on. authing is set only on this path.
        GooglePlayGames.PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(ProcessAuthentication);
        authing = true;
    }
    /// <summary>
    /// Skips when the user is already signed in or while a sign-in started by Auth is still
    /// pending.
    /// </summary>
    public static void ReAuth()
    {
        if (Social.localUser.authenticated)
            return;
        if (authing)
            return;

        Auth();
    }
    static void ProcessAuthentication(bool success)
    {
        authing = false;

        // Off-device the callback leaves successAuth unchanged.
        if (Application.platform != RuntimePlatform.IPhonePlayer
            && Application.platform != RuntimePlatform.Android)
            return;

        successAuth = success;
        if (!successAuth)
        {
            MySys.Prefs_SetBool("UseSocial", false);
            PlayerPrefs.Save();
        }
        
        Debug.Log("AUTH = Nam:" + Social.localUser.userName + "/ID:" + Social.localUser.id + "/IsUnderage:" + Social.localUser.underage
            + "[" + (success ? "SUCCESS!" : "FAILURE") + "]");
    }
    /// <summary>
    /// Clears useSocial in memory only; the stored UseSocial pref is not changed, so the next Auth
    /// reads it back.
    /// </summary>
    public static void SignOut()
    {
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        useSocial = false;
        successAuth = false;
    }
    public static void ShowLeaderboardUI()
    {
        ShowLeaderboardUI(string.Empty);
    }
    public static void ShowLeaderboardUI(string id)
    {
        if (!successAuth)
            return;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowLeaderboardUI(id, TimeScope.AllTime);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // An empty id opens the list of all leaderboards on Android.
            if (id == string.Empty)
                ((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowLeaderboardUI();
            else
                ((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowLeaderboardUI(id);
        }
    }

    public static void ReportScore(string id, long score)
    {
        if (!successAuth)
            return;

        // Reset before the asynchronous report; the callback sets the real result later, so read
        // successReport only after it has run.
        successReport = false;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Social.ReportScore(score, id, (bool success) => {
                successReport = success;
                Debug.Log("Leaderboard [" + id + "] Report : " + (success ? "Success!" : "Failure!"));
            });
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Social.ReportScore(score, id, (bool success) => {
                successReport = success;
                Debug.Log("Leaderboard [" + id + "] Report : " + (success ? "Success!" : "Failure!"));
            });
        }
    }
    public static void ShowAchievementsUI()
    {
        if (!successAuth)
            return;

        if (Application.platform != RuntimePlatform.IPhonePlayer
            && Application.platform != RuntimePlatform.Android)
            return;

        Social.ShowAchievementsUI();
    }
    public static void ReportProgress(string id, double prg)
    {
        if (!successAuth)
            return;

        successReport = false;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            // prg is a percentage from 0 to 100, as the Social API expects.
            Social.ReportProgress(id, prg, (bool success) => {
                successReport = success;
                Debug.Log("Achivement [" + id + "] Report : " + (success ? "Success!" : "Failure!"));
            });
        }
    }
}
