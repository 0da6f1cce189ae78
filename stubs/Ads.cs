// Stand-ins for the ad plug-ins (Adstir video and interstitial, the Nend banner, the interstitial
// receiver on the master, and the GoogleMobileAds.Api namespace that the scripts only use): they
// show nothing and only report what they were asked. A video loads at once and plays to its end.
using UnityEngine;

public class AdstirVideoReward
{
	public delegate void AdstirVideoRewardDelegate(int spot);

	public static AdstirVideoRewardDelegate OnLoad, OnFailToLoad, OnComplete, OnCancel, OnClose;

	public static void SetMediaUserID(string userId) { }
	public static void Init(string media, int[] spots) { }
	public static void Load(int spot) { OnLoad?.Invoke(spot); }
	public static void Show(int spot)
	{
		Debug.Log("Video ad " + spot + " played (stand-in)");
		OnComplete?.Invoke(spot);
		OnClose?.Invoke(spot);
	}
	public static void AndroidPause() { }
	public static void AndroidResume() { }
}

public class AdstirInterstitialPlugin : MonoBehaviour
{
	public void ShowAd() { Debug.Log("Interstitial ad shown (stand-in)"); }
	public void AutoLoadAd() { }
}

public class NendAdBanner : MonoBehaviour
{
	public void Show() { Debug.Log("Nend banner shown (stand-in)"); }
	public void Hide() { Debug.Log("Nend banner hidden (stand-in)"); }
}

/// <summary>Receives the interstitial messages that SceneRoot_Result sends to the master.</summary>
public class InterstitialReceiver : MonoBehaviour
{
	void RegisterInterstitial() { Debug.Log("Interstitial registered (stand-in)"); }
	void ShowInterstitial() { Debug.Log("Interstitial shown (stand-in)"); }
}

namespace GoogleMobileAds.Api
{
	class Placeholder { }
}
