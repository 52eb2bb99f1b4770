// Plain stand-ins for the ad and analytics services: Unity Analytics, Unity Ads, Chartboost and
// AdColony. Each prints what it is asked to do; the networks and their servers are not here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Engine.Print("[analytics] " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>Ready once initialised with a game id; every ad shown is watched to the end.</summary>
    public static class Advertisement
    {
        static string game;

        public static void Initialize(string gameId)
        {
            game = gameId;
            Engine.Print("[ads] unity ads initialised");
        }

        public static bool IsReady(string placementId) => !string.IsNullOrEmpty(game);

        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Engine.Print("[ads] unity ads " + placementId);
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() => name;
    }

    /// <summary>A cached rewarded video is ready until shown; every video shown is watched to the end.</summary>
    public static class Chartboost
    {
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void showInterstitial(CBLocation location) => Engine.Print("[ads] chartboost interstitial " + location);
        public static void cacheRewardedVideo(CBLocation location) => cached.Add(location);
        public static bool hasRewardedVideo(CBLocation location) => cached.Contains(location);

        public static void showRewardedVideo(CBLocation location)
        {
            if (!cached.Remove(location))
                return;
            Engine.Print("[ads] chartboost rewarded video " + location);
            didCompleteRewardedVideo?.Invoke(location, 1);
        }
    }
}

namespace AdColony
{
    public class AppOptions { }
    public class AdOptions { }

    public class InterstitialAd
    {
        public string ZoneId;
    }

    public static class Ads
    {
        public static event Action<InterstitialAd> OnRequestInterstitial;
#pragma warning disable 67 // rewards and expiry come from the network's server, which is not here
        public static event Action<string, bool, string, int> OnRewardGranted;
        public static event Action<InterstitialAd> OnExpiring;
#pragma warning restore 67

        public static void Configure(string appId, AppOptions appOptions, string[] zoneIds) => Engine.Print("[ads] adcolony configured for " + zoneIds.Length + " zones");

        /// <summary>Every request is filled at once.</summary>
        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions) => OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });

        public static void ShowAd(InterstitialAd ad) => Engine.Print("[ads] adcolony " + ad.ZoneId);
    }
}
