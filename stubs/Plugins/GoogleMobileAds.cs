// Stands in for the Google Mobile Ads plugin (GoogleMobileAds.Api) here: no ad is fetched in this build.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {

/// <summary>
/// Ads here fetch nothing: LoadAd raises OnAdLoaded at once and never OnAdFailedToLoad, unlike the
/// real plugin, and Show, Hide and Destroy only print.
/// </summary>
public enum AdPosition { Top, Bottom }

public class AdSize {
	public static readonly AdSize SmartBanner = new AdSize();
}

public class AdRequest {
	public class Builder {
		public Builder AddTestDevice(string deviceId) { return this; }
		public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { return this; }
		public AdRequest Build() { return new AdRequest(); }
	}
}

public class AdFailedToLoadEventArgs : EventArgs {
	public string Message { get; set; }
}

// LoadAd raises OnAdLoaded at once
public class BannerView {
	public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
	public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
	public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
	public void LoadAd(AdRequest request) { OnAdLoaded?.Invoke(this, EventArgs.Empty); }
	public void Show() { Host.Print("ad: banner shown"); }
	public void Hide() { Host.Print("ad: banner hidden"); }
	public void Destroy() { Host.Print("ad: banner destroyed"); }
}

public class InterstitialAd {
	public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
	public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
	bool loaded;
	public InterstitialAd(string adUnitId) { }
	public void LoadAd(AdRequest request)
	{
		loaded = true;
		OnAdLoaded?.Invoke(this, EventArgs.Empty);
	}
	public bool IsLoaded() { return loaded; }
	public void Show() { Host.Print("ad: interstitial shown"); }
	public void Destroy() { loaded = false; }
}

}
