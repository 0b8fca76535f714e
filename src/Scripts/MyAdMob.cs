using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class MyAdMob : MonoBehaviour {

	public bool testMode;   // テストモード（trueで広告はテスト広告になる）
	public AdPosition bannerPosision = AdPosition.Bottom;
	
	public string IdAndroid = "ca-app-pub-0000000000000000/0000000000";			// Android AdMob ID
	public string IdIPhone = "ca-app-pub-0000000000000000/0000000000";			// iPhone AdMob ID
	public string InterstitialAndroid = "ca-app-pub-0000000000000000/0000000000";	// Android Admob Interstitial ID
	public string InterstitialIPhone = "ca-app-pub-0000000000000000/0000000000";	// iPhone Admob Interstitial ID
	
	public string testDeviceAndroid = "YOUR_ANDROID_TEST_DEVICE_ID";
	public string testDeviceIPhone  = "YOUR_IPHONE_TEST_DEVICE_ID";
	
	private string adBnId = string.Empty;
	private string adIsId = string.Empty;
	private string testDevice = string.Empty;
	
	private	BannerView	bannerView;		// バナー
	private	InterstitialAd	interstitial;	// インタースティシャル(全画面)

    private enum STATUS{
    	READY	= 0,
    	LOADING,
		LOADED,
		FAILED,
		OPENED,
    	CLOSING,
    	CLOSED,
    	LEFT_APPLICATION
    };
	
	private	STATUS	statusB = STATUS.READY;
	private	STATUS	statusI = STATUS.READY;
	
	
	// Use this for initialization
	void Start () {
		if(IdAndroid != string.Empty
		&& IdAndroid.Length != 38){ Debug.LogError("Android AdMob ID is Error!");}
	
		if(IdIPhone != string.Empty
		&& IdIPhone.Length != 38){ Debug.LogError("iPhone AdMob ID is Error!");}

		if(InterstitialAndroid != string.Empty
		&& InterstitialAndroid.Length != 38){ Debug.LogError("Android Interstitial ID is Error!");}
	
		if(InterstitialIPhone != string.Empty
		&& InterstitialIPhone.Length != 38){ Debug.LogError("iPhone Interstitial ID is Error!");}

#if UNITY_EDITOR
			adBnId = IdAndroid;
			adIsId = InterstitialAndroid;
	
			testDevice = testDeviceAndroid;
#elif UNITY_ANDROID
			adBnId = IdAndroid;
			adIsId = InterstitialAndroid;
	
			testDevice = testDeviceAndroid;
#elif UNITY_IPHONE
			adBnId = IdIPhone;
			adIsId = InterstitialIPhone;
	
			testDevice = testDeviceIPhone;
#else
#endif
	}
	
	//バナー生成
	private void RequestBanner()
	{
		if(statusB != STATUS.READY
		&& statusB != STATUS.FAILED){ return;}

		// Create a banner view at the bottom of the screen.
		if(statusB == STATUS.FAILED){ bannerView.Destroy();}
		bannerView = new BannerView(adBnId, AdSize.SmartBanner, bannerPosision);
		

		// Register for ad events.
		bannerView.OnAdLoaded +=			HandleAdLoaded;
		bannerView.OnAdFailedToLoad +=	HandleAdFailedToLoad;
		bannerView.OnAdOpening +=			HandleAdOpened;
		bannerView.OnAdClosed +=			HandleAdClosed;
		bannerView.OnAdLeavingApplication +=	HandleAdLeftApplication;
		statusB = STATUS.LOADING;
		
		// Load a banner ad.
		bannerView.LoadAd(createAdRequest());
	}
	
	//全画面生成
	private void RequestInterstitial()
	{
		if(statusI != STATUS.READY
		&& statusI != STATUS.FAILED
		&& statusI != STATUS.CLOSED){ return;}
		
		// Create an interstitial.
		if(statusI != STATUS.READY){ interstitial.Destroy();}
		interstitial = new InterstitialAd(adIsId);
    
		// Register for ad events.
		interstitial.OnAdLoaded +=			HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad +=	HandleInterstitialFailedToLoad;
		interstitial.OnAdOpening +=			HandleInterstitialOpened;
		interstitial.OnAdClosed +=			HandleInterstitialClosed;
		interstitial.OnAdLeavingApplication +=HandleInterstitialLeftApplication;
		statusI = STATUS.LOADING;

		// Load an interstitial ad.
		interstitial.LoadAd(createAdRequest());
	}
	
	private AdRequest createAdRequest()
	{
		if(testMode)
		{
			return new AdRequest.Builder()
				.AddTestDevice(testDevice)
				.TagForChildDirectedTreatment(false)
				.Build();
		}
		else
		{
			return new AdRequest.Builder()
				.TagForChildDirectedTreatment(false)
				.Build();
		}

	}
	
	// バナー表示
	public	void	Show()
	{
		if(statusB == STATUS.READY
		|| statusB == STATUS.FAILED)
		{
			RequestBanner();
		}
		else
		{
			bannerView.Show();
		}
	}
	// バナー非表示
	public	void	Hide()
	{
		if(bannerView == null){ return;}
		bannerView.Hide();
	}
	// バナー削除
	public	void	DestroyBanner()
	{
		bannerView.Destroy();
		statusB = STATUS.READY;
	}
	
	// インタースティシャルロード
	public	void	Load()
	{
		RequestInterstitial();
		//↑読み込み完了まで遅延あるっぽい。直前にロードしてね
	}
	
	// インタースティシャル(全画面)表示
	public	void	ShowInterstitial()
	{
		if(statusI == STATUS.READY
		|| statusI == STATUS.FAILED)
		{
			return;
		}
		else if(interstitial.IsLoaded())
		{
			interstitial.Show();
		}
		else
		{
			print("Interstitial is not ready yet.");
		}
	}

	// インタースティシャル削除
	public	void	DestroyInterstitial()
	{
		interstitial.Destroy();
		statusI = STATUS.READY;
	}

	// バナー読み込み完了時
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		statusB = STATUS.LOADED;
    	print("HandleAdLoaded event received.");
	}

	// バナー失敗時
	public	void	HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		statusB = STATUS.FAILED;
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}
	
	// バナー開いた時
	public	void	HandleAdOpened(object sender, EventArgs args)
	{
		statusB = STATUS.OPENED;
		print("HandleAdOpened event received");
	}
	
	// バナー閉じるとき
	void	HandleAdClosing(object sender, EventArgs args)
	{
		statusB = STATUS.CLOSING;
		print("HandleAdClosing event received");
	}
	
	// バナー閉じた時
	public	void	HandleAdClosed(object sender, EventArgs args)
	{
		statusB = STATUS.CLOSED;
		print("HandleAdClosed event received");
	}

	// バナー漏れた時
	public	void	HandleAdLeftApplication(object sender, EventArgs args)
	{
		statusB = STATUS.LEFT_APPLICATION;
		print("HandleAdLeftApplication event received");
	}
    
	// インタースティシャル読み込み完了時
	public	void	HandleInterstitialLoaded(object sender, EventArgs args)
	{
		statusI = STATUS.LOADED;
    	print("HandleInterstitialLoaded event received.");
	}
    
	// インタースティシャル失敗時
	public	void	HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		statusI = STATUS.FAILED; 
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
    
	// インタースティシャル開いた時
	public	void	HandleInterstitialOpened(object sender, EventArgs args)
	{
		statusI = STATUS.OPENED;
		print("HandleInterstitialOpened event received");
	}
    
	// インタースティシャル閉じるとき
	void	HandleInterstitialClosing(object sender, EventArgs args)
	{
		statusI = STATUS.CLOSING;
		print("HandleInterstitialClosing event received");
	}
    
	// インタースティシャル閉じた時
	public	void	HandleInterstitialClosed(object sender, EventArgs args)
	{
		statusI = STATUS.CLOSED;
		print("HandleInterstitialClosed event received");
	}
    
	// インタースティシャル漏れた時
	public	void	HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		statusI = STATUS.LEFT_APPLICATION;
		print("HandleInterstitialLeftApplication event received");
	}
}
