/*
 * Keeps one ad controller alive across scenes: it picks the AdColony and Unity Ads ids for the
 * selected store, then shows interstitials and rewarded videos from AdColony, Unity Ads or
 * Chartboost. Start sets up AdColony callbacks that keep one ready regular ad and one ready
 * rewarded ad. The show methods use those first, or fall back to the other providers. ShowAds only
 * works when the cooldown is zero. Update counts that cooldown down and ResetAdsTimer refills it
 * after each show. Both show paths rotate which provider is tried first, and every finished reward
 * path ends in RewardUser.
 */
using UnityEngine;
using ChartboostSDK;
using System;

public class AdsManager : MonoBehaviour
{
	/// <summary>
	/// Chooses which of the three id groups below Start copies into the private fields; GooglePlay
	/// and AppStore also turn on Unity Ads.
	/// </summary>
	public Market market = Market.GooglePlay;
	public string adcolonyAppId_GP;
	public string adcolonyZone_GP;
	public string adcolonyZoneV4VC_GP;
	public string adcolonyAppId_Amazon;
	public string adcolonyZone_Amazon;
	public string adcolonyZoneV4VC_Amazon;
	public string adcolonyAppId_AppStore;
	public string adcolonyZone_AppStore;
	public string adcolonyZoneV4VC_AppStore;
	[Space (5)]
	public string unityadsGameId_GP;
	public string unityadsGameId_AppStore;
	/// <summary>
	/// Unity Ads placement used for rewarded video; unityadsDefaultZone is the placement used for
	/// interstitials.
	/// </summary>
	public string unityadsZoneV4VC;
	public string unityadsDefaultZone;
	[Space (5)]
	public bool adsInMainMenu;
	public bool adsInGarage;
	public bool adsInLoading;
	public bool adsAtPause;
	public bool adsAtMissionEnd;
	public bool adsInGame;
	/// <summary>
	/// Seconds of cooldown set after each shown interstitial; while it runs, ShowAds does nothing.
	/// </summary>
	public float delayBetweenAds;
	public bool autoLoadNextScene = false;
	public string levelName;

	/// <summary>
	/// Set by the first AdsManager to wake; callers check it for null before using it.
	/// </summary>
	public static AdsManager Instance { get; private set; }

	/// <summary>
	/// Provider tried first by ShowThreeAdsType; ResetAdsTimer moves it on.
	/// </summary>
	Ads curAdsId = Ads.AdColony;
	/// <summary>
	/// Provider tried first by ShowAdsReward; it moves on after every reward attempt.
	/// </summary>
	Ads curAdsV4VCId = Ads.AdColony;

	string adcolonyAppId;
	string adcolonyZone;
	string adcolonyZoneV4VC;
	/// <summary>
	/// Ready AdColony ads for the regular and rewarded zones. OnRequestInterstitial fills them and
	/// OnExpiring clears them; null means no ad is cached.
	/// </summary>
	AdColony.InterstitialAd _adRegular, _adReward;
	string unityadsGameId;

	/// <summary>
	/// Remaining cooldown in seconds. Update clamps it to exactly 0, so ShowAds can test it with
	/// ==.
	/// </summary>
	public float timeToShowAdsDelay = 0f;

	/// <summary>
	/// Keeps a single instance across scene loads: any later copy destroys its whole GameObject at
	/// once.
	/// </summary>
	void Awake ()
	{
		if (Instance) {
			DestroyImmediate (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			Instance = this;
		}
	}

	void OnEnable ()
	{
		// Chartboost rewards arrive through this event only while the object is enabled; OnDisable
		// removes the same handler.
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
	}

	void OnDisable ()
	{
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
	}


	void Start ()
	{
		switch (market) {
		case Market.GooglePlay:
			adcolonyAppId = adcolonyAppId_GP;
			adcolonyZone = adcolonyZone_GP;
			adcolonyZoneV4VC = adcolonyZoneV4VC_GP;
			unityadsGameId = unityadsGameId_GP;
			break;
		// Amazon leaves unityadsGameId unset, and MarketUsingUnityAds returns false for Amazon, so
		// that id is never read.
		case Market.Amazon:
			adcolonyAppId = adcolonyAppId_Amazon;
			adcolonyZone = adcolonyZone_Amazon;
			adcolonyZoneV4VC = adcolonyZoneV4VC_Amazon;
			break;
		case Market.AppStore:
			adcolonyAppId = adcolonyAppId_AppStore;
			adcolonyZone = adcolonyZone_AppStore;
			adcolonyZoneV4VC = adcolonyZoneV4VC_AppStore;
			unityadsGameId = unityadsGameId_AppStore;
			break;
		}

		if (MarketUsingUnityAds ())
		{
			UnityEngine.Advertisements.Advertisement.Initialize (unityadsGameId);
		}

		// AdColony is configured only for a non-empty app id. Otherwise both cached ads stay null,
		// and the AdColony branches below never show anything.
		if (adcolonyAppId != null && !adcolonyAppId.Equals (string.Empty))
		{
			// Configure retrieves available ads for all listed zones.
			AdColony.Ads.Configure (adcolonyAppId, null, new string[] { adcolonyZone, adcolonyZoneV4VC });
			// Stores each loaded ad in the slot for its zone; an ad from any other zone is
			// dropped.
			AdColony.Ads.OnRequestInterstitial += delegate(AdColony.InterstitialAd ad) //Grabs InterstitialAd from successful AdColony.Ads.RequestInterstitial
			{

				if (ad.ZoneId == adcolonyZoneV4VC)
					_adReward = ad;
				else if (ad.ZoneId == adcolonyZone)
					_adRegular = ad;
			};
			// Only a successful grant heals the player, through OnV4VCResult.
			AdColony.Ads.OnRewardGranted += delegate(string zoneId, bool success, string name, int amount) //Listener for V4VC
			{
				OnV4VCResult (zoneId, success, name, amount);
			};
			AdColony.Ads.OnExpiring += delegate(AdColony.InterstitialAd ad) //Ad expires and gets reset so that a new ad can be grabbed by AdColony.Ads.RequestInterstitial 
			{

				if (ad.ZoneId == adcolonyZoneV4VC)
					_adReward = null;
				else if (ad.ZoneId == adcolonyZone)
					_adRegular = null;
			};
		}

		// Blocks every ShowAds call for the first 9 seconds, whatever delayBetweenAds is.
		timeToShowAdsDelay = 9;

		// Runs after ad setup, so a start scene can set up the providers and then go straight on
		// to levelName while this object persists.
		if (autoLoadNextScene)
			Application.LoadLevel (levelName);
	}

	/// <summary>
	/// Example: with 0.016 s frames, a value of 0.01 drops to -0.006 and is clamped to 0, which
	/// lets ShowAds run again.
	/// </summary>
	void Update ()
	{
		if (timeToShowAdsDelay > 0) {
			timeToShowAdsDelay -= Time.deltaTime;

			if (timeToShowAdsDelay <= 0)
				timeToShowAdsDelay = 0;
		}
	}

	/// <summary>
	/// Pause and InGame always show a Chartboost interstitial; the other locations go through the
	/// provider rotation.
	/// </summary>
	public void ShowAds (Location loc)
	{
		if (timeToShowAdsDelay == 0) {
			switch (loc) {
			case Location.MainMenu:
				{
					if (adsInMainMenu) {
						ShowThreeAdsType ();
					}
				}
				break;
			case Location.Garage:
				{
					if (adsInGarage) {
						ShowThreeAdsType ();
					}
				}
				break;
			case Location.Loading:
				{
					if (adsInLoading) {
						ShowThreeAdsType ();
					}
				}
				break;
			case Location.Pause:
				{
					if (adsAtPause) {
						Chartboost.showInterstitial (CBLocation.Default);
						ResetAdsTimer ();

					}
				}
				break;
			case Location.MissionEnd:
				{
					if (adsAtMissionEnd) {
						ShowThreeAdsType ();
					}
				}
				break;
			case Location.InGame:
				{
					if (adsInGame) {
						Chartboost.showInterstitial (CBLocation.Default);
						ResetAdsTimer ();
					}
				}
				break;
			}

		}
	}

	/// <summary>
	/// Tries the preferred provider first and falls back in a fixed order, with Chartboost as the
	/// last resort. The cooldown restarts whichever branch ran.
	/// </summary>
	void ShowThreeAdsType ()
	{
		switch (curAdsId) {
		case Ads.AdColony:
			{
				if (_adRegular != null)
				{
					AdColony.Ads.ShowAd (_adRegular);
				} else if (MarketUsingUnityAds () && UnityEngine.Advertisements.Advertisement.IsReady (unityadsDefaultZone))
				{
					UnityEngine.Advertisements.Advertisement.Show(unityadsDefaultZone);
				} else
				{
					Chartboost.showInterstitial(CBLocation.Default);
				}
			}
			break;
		case Ads.UnityAds:
			{
				if (MarketUsingUnityAds () && UnityEngine.Advertisements.Advertisement.IsReady (unityadsDefaultZone)) {
					UnityEngine.Advertisements.Advertisement.Show (unityadsDefaultZone);
				} else if (_adRegular != null) {
					AdColony.Ads.ShowAd (_adRegular);
				} else {
					Chartboost.showInterstitial (CBLocation.Default);
				}
			}
			break;
		case Ads.Chartboost:
			{
				Chartboost.showInterstitial (CBLocation.Default);
			}
			break;
		}

		ResetAdsTimer ();
	}

	/// <summary>
	/// Starts a rewarded video from the first ready provider and returns whether one was started.
	/// The reward itself comes later from that provider's callback.
	/// </summary>
	public bool ShowAdsReward ()
	{
			bool isAvailable = false;

		switch (curAdsV4VCId) {
		case Ads.AdColony:
			{
				if (_adReward != null) {
					isAvailable = true;
					AdColony.Ads.ShowAd (_adReward);
				} else if (MarketUsingUnityAds () && UnityEngine.Advertisements.Advertisement.IsReady (unityadsZoneV4VC)) {
					isAvailable = true;
					// Only Unity Ads needs a callback for each show; HandleShowResult gives the
					// reward on Finished.
					UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
					options.resultCallback = HandleShowResult;
					UnityEngine.Advertisements.Advertisement.Show (unityadsZoneV4VC, options);
				} else if (Chartboost.hasRewardedVideo(CBLocation.Default))
				{
					isAvailable = true;
					Chartboost.showRewardedVideo(CBLocation.Default);
				}
				else
				{
					isAvailable = false;
				}
			}
			break;
		case Ads.UnityAds:
			{
				if (MarketUsingUnityAds () && UnityEngine.Advertisements.Advertisement.IsReady (unityadsZoneV4VC))
				{
					isAvailable = true;
					UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
					options.resultCallback = HandleShowResult;
					UnityEngine.Advertisements.Advertisement.Show (unityadsZoneV4VC, options);
				} else if (_adReward != null) {
					isAvailable = true;
					AdColony.Ads.ShowAd (_adReward);
				}
				else if (Chartboost.hasRewardedVideo(CBLocation.Default))
				{
					isAvailable = true;
					Chartboost.showRewardedVideo(CBLocation.Default);
				}
				else
				{
					isAvailable = false;
				}
			}
			break;
		case Ads.Chartboost:
			{
				if (Chartboost.hasRewardedVideo(CBLocation.Default)) {
					isAvailable = true;
					Chartboost.showRewardedVideo (CBLocation.Default);
				} else if (MarketUsingUnityAds () && UnityEngine.Advertisements.Advertisement.IsReady (unityadsZoneV4VC))
				{
					isAvailable = true;
					UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
					options.resultCallback = HandleShowResult;
					UnityEngine.Advertisements.Advertisement.Show (unityadsZoneV4VC, options);
				} else if (_adReward != null) {
					isAvailable = true;
					AdColony.Ads.ShowAd (_adReward);
				}
				else
				{
					isAvailable = false;
				}
			}
			break;
		}

		// Wraps back to UnityAds, not AdColony, so the order of first choice is AdColony,
		// UnityAds, Chartboost, UnityAds, Chartboost and so on.
		curAdsV4VCId++;
		
		if (curAdsV4VCId > Ads.Chartboost)
			curAdsV4VCId = Ads.UnityAds;
			
		// Pre-loads the next Chartboost and AdColony rewarded content after every attempt, whether
		// or not anything was shown.
		if(!Chartboost.hasRewardedVideo(CBLocation.Default))
			Chartboost.cacheRewardedVideo(CBLocation.Default);
		
		
		if (_adReward == null)
			AdColony.Ads.RequestInterstitialAd (adcolonyZoneV4VC, null);

		return isAvailable;
	}

	/// <summary>
	/// Adds 50 health to the CharacterHealth on the object tagged Player; that object must exist
	/// when a reward arrives.
	/// </summary>
	void RewardUser ()
	{
		GameObject.FindGameObjectWithTag ("Player").GetComponent<CoverShooter.CharacterHealth>().Health += 50;
	}

	void OnV4VCResult (string zoneId, bool success, string name, int amount)
	{ 
		if (success) {
			RewardUser ();
		}
	}

	/// <summary>
	/// The reward amount passed in is ignored; every completion gives the same 50 health.
	/// </summary>
	void didCompleteRewardedVideo (CBLocation location, int reward)//called by ChartBoost
	{
		RewardUser ();
	}

	/// <summary>
	/// Moves the interstitial preference on with the same wrap to UnityAds, restarts the cooldown,
	/// and asks for a new regular AdColony ad if none is cached.
	/// </summary>
	void ResetAdsTimer ()
	{
		curAdsId++;
		
		if (curAdsId > Ads.Chartboost)
			curAdsId = Ads.UnityAds;
		
		timeToShowAdsDelay = delayBetweenAds;
		if (_adRegular == null)
			AdColony.Ads.RequestInterstitialAd (adcolonyZone, null);
	}

	bool MarketUsingUnityAds ()
	{
		if (market == Market.GooglePlay || market == Market.AppStore)
			return true;
		else
			return false;
	}


	/// <summary>
	/// Only a fully watched video gives a reward; a skipped or failed show only logs.
	/// </summary>
	void HandleShowResult (UnityEngine.Advertisements.ShowResult result)
	{
		switch (result) {
		case UnityEngine.Advertisements.ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			RewardUser ();
			break;
		case UnityEngine.Advertisements.ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case UnityEngine.Advertisements.ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}
}

public enum Location
{
	MainMenu, Garage, Loading, InGame, Pause, MissionEnd
}

/// <summary>
/// Order matters: both rotations increment these values and compare them against Chartboost as the
/// last member.
/// </summary>
public enum Ads
{
	AdColony, UnityAds, Chartboost
}

public enum Market{
	GooglePlay, Amazon, AppStore
}
