// Stand-in for the ad plug-in's AdMobController (an ad service is not rebuilt): it keeps whether an
// interstitial is loaded and prints what the real one would show.
using UnityEngine;

public class AdMobController
{
	public static AdMobController Instance = new AdMobController();
	bool interstitialReady;

	public void LoadInterstitial()
	{
		interstitialReady = true;
		Debug.Log("ad: interstitial loaded");
	}
	public bool IsInterstitialReady() { return interstitialReady; }
	public void DisplayInterstitial() { Debug.Log("ad: interstitial shown"); }
	public void ShowBanner() { Debug.Log("ad: banner shown"); }
	public void HideBanner() { Debug.Log("ad: banner hidden"); }
}
