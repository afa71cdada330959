// Stands in for the ad SDK (VoodooSauce, MoPubManager): no ads here, callbacks answer at once.
using System;
using Voodoo.Sauce.Internal.CrossPromo.Models;

namespace Voodoo.Sauce.Internal.CrossPromo.Models
{
	public class AssetModel { }
}

public static class VoodooSauce
{
	static bool s_RewardedVideoLoaded;

	// Starts the SDK: a rewarded video loads at once.
	public static void Initialize()
	{
		s_RewardedVideoLoaded = true;
		MoPubManager.RaiseRewardedVideoLoaded("rewarded");
	}

	public static void ShowInterstitial(Action _Callback) { _Callback?.Invoke(); }
	public static bool IsRewardedVideoAvailable() { return s_RewardedVideoLoaded; }
	public static void ShowRewardedVideo(Action<bool> _Callback) { _Callback(true); }
	public static void ShowCrossPromo(Action<AssetModel> _Success, Action _Fail) { _Fail(); }
	public static void HideCrossPromo() { }
}

public static class MoPubManager
{
	public static event Action<string> OnRewardedVideoLoadedEvent;
#pragma warning disable CS0067
	public static event Action<string, string> OnRewardedVideoFailedEvent;
#pragma warning restore CS0067

	internal static void RaiseRewardedVideoLoaded(string _AdUnitId) { OnRewardedVideoLoadedEvent?.Invoke(_AdUnitId); }
}
