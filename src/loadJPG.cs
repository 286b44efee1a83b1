/*
 * Loads an image from streaming assets into this renderer's texture, one load at a time across all
 * instances through the static loading flag. The renderer stays hidden while a new file loads;
 * asking for the file already shown only re-enables it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class loadJPG : MonoBehaviour 
{
	public	static	bool	loading		=	false;
	
	private	string	lastName	=	"";
	
	public	void	OnLevelWasLoaded (int level) 
	{
		// Clearing the shared flag on each scene load keeps a flag left set by an unfinished load
		// from stalling later ones.
		loading				=	false;
	}
	
	public	void	LoadJPGAlways(string	fName)
	{
		// Forgetting the last name makes LoadJPG reload even the same file.
		lastName	=	"";
		StartCoroutine(LoadJPG(fName));
	}
		
	public	IEnumerator	LoadJPGDelay(string	fName)
	{
		if(fName	==	lastName)
		{
			gameObject.renderer.enabled	=	true;
			yield break;			
		}
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(LoadJPG(fName));
	}
	
	public	IEnumerator	LoadJPG(string	fName)
	{
		if(fName	==	lastName)
		{
			gameObject.renderer.enabled	=	true;
			yield break;			
		}
		// Stored before lowercasing, so the repeat check compares names as passed in.
		lastName				=	fName;
		fName					=	fName.ToLower();
		gameObject.renderer.enabled =	false;
		while(loading)
			yield return null;
		loading					=	true;
		WWW www 				=	new WWW(System.IO.Path.Combine(Application.streamingAssetsPath, fName));
		yield return www;
		gameObject.renderer.enabled =	true;
		gameObject.renderer.material.mainTexture=	www.texture;
		yield return null;
		www.Dispose();
		yield return null;
		yield return null;
		loading					=	false;
		Resources.UnloadUnusedAssets();
	}
}
