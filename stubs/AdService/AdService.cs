// A stand-in for the ad service's native side: the Android activity that ZenvirixCMS reaches
// through AndroidJavaClass("com.unity3d.player.UnityPlayer").currentActivity, which can't be had
// here. It logs each call and answers the calls that wait for an answer by SendMessage to the
// ZenvirixCMS object, as the service does: every ad is ready, and a shown video is watched to its
// reward.
using System;
using UnityEngine;

public static class AdService
{
    public static void Register() => AndroidJavaObject.currentActivity = Call;

    static void Call(string method, object[] args)
    {
        Console.WriteLine("[ad service] " + method + "(" + string.Join(", ", args) + ")");
        string id = args.Length > 0 ? args[0].ToString() : "";
        switch (method)
        {
            case "IsVideoRewardAvailable": Answer("VideoRewardStatus", "Ready#" + id); break;
            case "ShowVideoReward":
                foreach (var status in new[] { "Started#", "Ended#", "Reward#" }) Answer("VideoRewardStatus", status + id);
                break;
            case "IsInterstitialAvailable": Answer("InterstitialStatus", "Ready#" + id); break;
            case "IsBannerAvailable": Answer("BannerStatus", "Ready"); break;
            case "IsStickeeAdsAvailable": Answer("StickeeStatus", "Ready#" + id); break;
            case "IsADreadyForActionForID": Answer("ADstatus", "Ready#" + id); break;
            case "GetCurrentTimeFromServer": Answer("CurrentTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")); break;
            case "getValueFromServer": Answer("ReturnedValueFromServer", "1#" + args[0] + "#" + args[1]); break;
            case "StartInterstitialBeforeSplashFinished": Answer("SetStartInterstitialAvailability", GlobalVariables.startInterstitialID.ToString()); break;
            case "ShowExitInterstitial": Application.Quit(); break;
        }
    }

    static void Answer(string method, string message) => GameObject.Find("ZenvirixCMS").SendMessage(method, message);
}
