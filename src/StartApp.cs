/*
 * Caps the frame rate at 30, waits 0.7 seconds, then loads the menu scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StartApp : MonoBehaviour 
{
	public	IEnumerator	Start()
	{
		Application.targetFrameRate = 30;		
		yield return new WaitForSeconds(0.7f);
		Application.LoadLevel("menu");	
	}
}
