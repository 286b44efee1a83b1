/*
 * Picks one of three ad objects at random and keeps it and this manager alive across scene loads.
 * It then throttles full-screen interstitials through AdMobController, so that one shows at most
 * once per two minutes of game time.
 */
using UnityEngine;
using System.Collections;

public class AdManager : MonoBehaviour 
{
	[System.NonSerialized]private static int minInterstitialTime = 2*60;
	/// <summary>
	/// Starting at minus twice the interval lets the first check pass at once: at Time.time 0, -240
	/// + 120 = -120, which is at or below 0.
	/// </summary>
	[System.NonSerialized]private static int lastInterstitialTime = -2*minInterstitialTime;
	
	public GameObject[] addObjects;
	private GameObject addObject;
	
	public TextMesh tm;
	
	void Start()
	{
		// Range(0,100) yields 0 to 99, which weights the three entries 50%, 35% and 15%.
		// addObjects must therefore hold at least three items.
		int i = Random.Range(0,100);
		
		if(i < 50) addObject = addObjects[0];
		else
		if(i < 85) addObject = addObjects[1];
		else       addObject = addObjects[2];
		
		DontDestroyOnLoad(gameObject);
		DontDestroyOnLoad(addObject);
		StartCoroutine(Init());
	}
	
	IEnumerator Init()
	{
		yield return new WaitForSeconds(1f);
		
		addObject.SetActive(true);
		// Two frames pass after the object is activated and before the interstitial load is
		// requested.
		yield return null;
		yield return null;
		AdMobController.Instance.LoadInterstitial();
	}
		
	
	public static string GetVendorName() 
	{
		return "";
	}
	
	public static bool AreAdActive()
	{
		return true;
	}
	
	public static bool IsVendorReady(int i)
	{
		return AdMobController.Instance.IsInterstitialReady();
	}
	
	public static void ResetTime()
	{
		lastInterstitialTime = -2*minInterstitialTime;
	}
	
	public static bool CanShowNextFullScreenAd()
	{
		return (Time.time >= lastInterstitialTime + minInterstitialTime && IsVendorReady(0));
	}
	
	public static bool ShowFullScreen()
	{
		if(!CanShowNextFullScreenAd()) return false;
		
		// Time is cut to whole seconds, and it is stamped only when a show actually goes ahead.
		lastInterstitialTime = (int)Time.time;
		AdMobController.Instance.DisplayInterstitial();
		return true;
	}
	
	public static void HideBanner()
	{
		AdMobController.Instance.HideBanner();
	}
	
	public static void ShowBanner()
	{
		AdMobController.Instance.ShowBanner();
	}
}
