/*
 * Static entry point for showing full-screen ads and for holding ad-network identifiers and
 * placement names. A show request goes through ShowAdmobInterstitial. It first calls InitAds to
 * create the Android Java class wrapper once, then calls that class's static "full" method.
 * ShowMopub and ShowMopubContent forward to the same path. The event handler methods only write
 * log lines, and AD_COUNT is a property over the static AD_COUNT_SESSION field.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdManager {

    /// <summary>
    /// Reads and writes AD_COUNT_SESSION directly, and nothing here saves the value, so it is kept
    /// in memory only and starts again from its initializer of 0 whenever the static data is reset.
    /// </summary>
    public static int AD_COUNT {
        get {
            return AD_COUNT_SESSION;
        }
        set {
            AD_COUNT_SESSION = value;
        }
    }

    public const string AD_COUNT_PREFERENCE = "AD_COUNT_PREFERENCE";
    public const int SKIP_AD_TILL = 0;
    public static int AD_COUNT_SESSION = 0;
    public static bool TAPJOY_INIT = false;

    public const string TAPJOY_APP_SECRET_KEY = "YOUR_TAPJOY_APP_SECRET_KEY";
    public const string TAPJOY_APP_ID = "YOUR_TAPJOY_APP_ID";
    public const string TAPJOY_RECONNECT_ID = "YOUR_TAPJOY_RECONNECT_ID";

    public const string CB_APPID = "YOUR_CHARTBOOST_APP_ID";
    public const string CB_APPSIGNATURE = "YOUR_CHARTBOOST_APP_SIGNATURE";

    public const string AdMob_BannerAd = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
    public const string AdMob_AllInterstitial = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
    public const string PH_GAMELAUNCH = "game_launch";
    public const string PH_GAMERESUME = "game_resume";
    public const string PH_LEVELCOMPLETE = "level_complete";
    public const string PH_STOREOPEN = "store_open";
    public const string PH_MAINMENU = "main_menu";
    public const string PH_INAPPOPEN = "iap_open";

    public const int P_ANDROID = 0;
    public const int P_AMAZON = 1;
    /// <summary>
    /// Compile-time choice between the two platform codes above; because it is a const, changing it
    /// needs a rebuild.
    /// </summary>
    public const int PLATFORM = P_ANDROID;


    public const string MP_BannerAd = "YOUR_MOPUB_BANNER_AD_UNIT_ID";
    public const string MP_AllInterstitial = "YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID";

    public const string MP_VIDEO = "YOUR_MOPUB_VIDEO_AD_UNIT_ID";

    public static BannerView bannerView;
    public static InterstitialAd interstitial;

    /// <summary>
    /// Created lazily by InitAds and kept for every later call; it stays null until InitAds or
    /// ShowAdmobInterstitial has run once.
    /// </summary>
    private static AndroidJavaClass sharePluginClass;


    public static void RequestAdMobInterstitial()
    {
    }

    /// <summary>
    /// Calls into a Java class, so it needs a running Android player. InitAds must run first so
    /// that the static call has a non-null class wrapper.
    /// </summary>
    public static void ShowAdmobInterstitial() {

		InitAds ();
		sharePluginClass.CallStatic ("full");
    }

    #region "Events"
    /// <summary>
    /// Instance handlers with the GoogleMobileAds event signatures; each one only writes to the
    /// Unity log, so attaching them changes nothing beyond log output.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLeftApplication event received");
    }
    #endregion

    #region "Interstitial Callback events"
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialOpened event received");
    }


    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLeftApplication event received");
    }
    #endregion

    public static void ShowPHContent(string tag) {

    }

    static void LoadMopubInterstitial() {
        RequestAdMobInterstitial();
    }

    static void LoadMopubVideo() {
        RequestAdMobInterstitial();
    }

    static void ShowMopubContent() {
        ShowAdmobInterstitial();
    }

    /// <summary>
    /// Writes a tagged log line, then takes the same path as ShowAdmobInterstitial.
    /// </summary>
    public static void ShowMopub() {
            Debug.Log("AD_LOG: ADManager.ShowMopub");
            ShowAdmobInterstitial();
    }

    public static void LoadMopub() {
	}


	/// <summary>
	/// The null check means repeated calls are harmless: the AndroidJavaClass is built on the first
	/// call and reused afterward.
	/// </summary>
	public static void InitAds(){
		if (sharePluginClass == null) {
			sharePluginClass = new AndroidJavaClass ("com.unity3d.player.cross.s");
		}
	}



}
