/*
 * Handles device-side actions: opening a share page with text, opening the store page for the site
 * the game is published on, a review request paced by title visits, video recording with a
 * playback dialog, and saving a framed screenshot for sharing. The review and video dialogs are
 * opened through MUI.DialogSetup, and ReviewInSwitch or VideoInSwitch must then be polled each
 * frame to act on the answer. Screenshot sharing happens in two stages: TakeScreenShotWithShare
 * stores the text and adds the capture component, and ShareImage later writes pictureTexture and
 * passes the stored text on.
 */
using UnityEngine;

// 端末とのやりとり（シェア、レビュー、ストア、録画、スクリーンショット）
public class MIO
{
	const string PREF_REVIEW_DONE  = "ReviewAnswered";	// レビュー依頼に答えた
	const string PREF_REVIEW_VISIT = "ReviewVisit";		// タイトルに来た回数
	/// <summary>
	/// With 3, the dialog is asked for on visits 3, 6, 9 and so on until it is answered.
	/// </summary>
	const int    REVIEW_INTERVAL   = 3;					// この回数ごとに依頼する

	public static bool recordPlayVideo = false;			// 再生できる録画がある
	public static SpriteAlignment faceCameraAlignment;
	public static Texture2D captureTexture;				// 撮った画面
	public static Texture2D pictureTexture;				// 切り取って枠を付けた画像
	static Texture2D waterMarkTexture;
	static string shareTitle = "";
	static string shareText  = "";

	// 透かしの画像（初めて使うときに読む）
	public static Texture2D waterMark {
		get {
			// Loaded on first use; if the asset is missing the field stays null and the load is
			// tried again on every access.
			if (waterMarkTexture == null) waterMarkTexture = Resources.Load("Texture/WaterMark") as Texture2D;
			return waterMarkTexture;
		}
	}

	//-----------------------------------------------------------------------------------------------
	//	シェア・ストア
	//-----------------------------------------------------------------------------------------------
	public static void Share(string title, string text)
	{
		// ツイート画面に文を渡す（タイトルは使わない）
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(text));
	}
	public static void Review()
	{
		OpenStore("market://details?id=" + Game.bundleId, "itms-apps://itunes.apple.com/app/id" + Game.appleId, "amzn://apps/android?asin=" + Game.ASIN);
	}
	public static void GameCatalog()
	{
		OpenStore("market://search?q=pub:Torvirio", "itms-apps://itunes.apple.com/developer/torvirio", "amzn://apps/android?s=Torvirio");
	}
	/// <summary>
	/// A publishSite value other than these three opens nothing.
	/// </summary>
	static void OpenStore(string googlePlay, string appStore, string amazon)
	{
		switch (Game.publishSite) {
		case "GOOGLE PLAY":	Application.OpenURL(googlePlay);	break;
		case "APP STORE":	Application.OpenURL(appStore);		break;
		case "AMAZON":		Application.OpenURL(amazon);		break;
		}
	}
	public static string GetShortUrl()
	{
		// Every platform other than iPhone gets the Android link; on iPhone the link depends on
		// whether Japanese is loaded.
		if (Application.platform != RuntimePlatform.IPhonePlayer) return Game.SHORT_URL_ANDROID;
		return Localize.language == SystemLanguage.Japanese ? Game.SHORT_URL_IOS : Game.SHORT_URL_IOS_ENG;
	}

	//-----------------------------------------------------------------------------------------------
	//	レビュー依頼
	//-----------------------------------------------------------------------------------------------
	public static void DispReviewDialog(bool force)
	{
		// While another dialog is open the call returns before the visit is counted.
		if (MUI.IsDialog) return;
		if (!force) {
			if (PlayerPrefs.GetInt(PREF_REVIEW_DONE, 0) != 0) return;
			int visit = PlayerPrefs.GetInt(PREF_REVIEW_VISIT, 0) + 1;
			// The count is saved before the interval check, so every call that gets this far
			// counts as a visit.
			PlayerPrefs.SetInt(PREF_REVIEW_VISIT, visit);
			PlayerPrefs.Save();
			if (visit % REVIEW_INTERVAL != 0) return;
		}
		// Button 0 is the localized "Yes" at the default width; button 1 is the localized "No",
		// 120 wide, ending the row.
		MUI.DialogSetup("Review", Localize.GetText("ReviewQuestion"), "MyDialog", new string[]{ "{Yes", "{No(120)|" });
	}
	public static void ReviewInSwitch()
	{
		// DialogUpdate returns "" while nothing has been chosen, so no case runs on those frames.
		switch (MUI.DialogUpdate()) {
		case "0":
			ReviewAnswered();
			Sound.Play(Sound.SE.DECIDE);
			Review();
			break;
		case "1":
			ReviewAnswered();
			Sound.Play(Sound.SE.CANCEL);
			break;
		case "Cancel":		// 答えていない：また聞く
			Sound.Play(Sound.SE.CANCEL);
			break;
		}
	}
	static void ReviewAnswered()
	{
		PlayerPrefs.SetInt(PREF_REVIEW_DONE, 1);
		PlayerPrefs.Save();
	}

	//-----------------------------------------------------------------------------------------------
	//	録画
	//-----------------------------------------------------------------------------------------------
	public static void VideoInSwitch()
	{
		// The same polling as ReviewInSwitch, but for the playback dialog; only button 0 plays the
		// last recording.
		switch (MUI.DialogUpdate()) {
		case "0":
			Sound.Play(Sound.SE.DECIDE);
			Everyplay.PlayLastRecording();
			break;
		case "1":
		case "Cancel":
			Sound.Play(Sound.SE.CANCEL);
			break;
		}
	}
	public static void VideoRecordStart()
	{
		if (!Everyplay.IsRecording()) Everyplay.StartRecording();
	}
	public static void VideoRecordEnd()
	{
		if (!Everyplay.IsRecording()) return;
		Everyplay.StopRecording();
		// The flag is set only when a recording was actually running and has been stopped.
		recordPlayVideo = true;
	}
	public static void VideoSetDefaultMetadata()
	{
		Everyplay.SetMetadata("game", Localize.GetText("AppTitle"));
		Everyplay.SetMetadata("maker", "Torvirio");
	}

	//-----------------------------------------------------------------------------------------------
	//	スクリーンショット
	//-----------------------------------------------------------------------------------------------
	public static void TakeScreenShotWithShare(string title, string text)
	{
		shareTitle = title;
		shareText  = text;
		// An existing "MIO Capture" object is reused, but each call adds another capture component
		// to it.
		GameObject obj = GameObject.Find("MIO Capture");
		if (obj == null) obj = new GameObject("MIO Capture");
		obj.AddComponent<MyCapture>().withShare = true;	// 撮り終えると ShareImage を呼ぶ
	}
	public static void DestroyCaptureImage()
	{
		if (captureTexture != null) Object.Destroy(captureTexture);
		// The reference is cleared even when there was no texture, so later null checks hold.
		captureTexture = null;
	}
	public static void ShareImage()
	{
		// Without a finished picture, nothing is written and nothing is shared.
		if (pictureTexture == null) return;
		System.IO.Directory.CreateDirectory(Application.persistentDataPath);
		string path = System.IO.Path.Combine(Application.persistentDataPath, "share.png");
		// The same share.png is overwritten on every share.
		System.IO.File.WriteAllBytes(path, pictureTexture.EncodeToPNG());
		Debug.Log("Share image -> " + path);
		Share(shareTitle, shareText);
	}
}
