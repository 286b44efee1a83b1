/*
 * Shows an interstitial without waiting for the interval, then quits one second later.
 */
using UnityEngine;
using System.Collections;

public class AdOnExit : MonoBehaviour
{
	IEnumerator Start()
	{
		AdManager.ResetTime();
		AdManager.ShowFullScreen();
		yield return new WaitForSeconds(1f);
		Application.Quit();
	}
}
