/*
 * Static translation lookup shared by the app, set up on first use. Init loads English first, then
 * the stored language, or Polish when nothing is stored and the system language is Polish.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class Trl : MonoBehaviour {
	
	public	static	bool	changed;
	
	static	private	string		current 			= "";
	static	private	Hashtable	data;
	static	private	bool		initialized;
	
	public	static	string	ID()
	{
		if(!initialized)	Init();
		return current;
	}

	public static void Init () 
	{
		if(PlayerPrefs.HasKey("Language"))
		{
			string	sl = PlayerPrefs.GetString("Language");
			SetLanguage("EN",true);
			SetLanguage(sl);			
		}
		else
		{
			SetLanguage("EN",true);
			switch(Application.systemLanguage) 
			{
				case SystemLanguage.Polish:
					Trl.SetLanguage("PL");
					break;
				default:
					break;
			}
		}
	}
	
	public static bool Has(string key)
	{
		if(!initialized)	Init();
		return data.ContainsKey(key);
	}
			
	public	static	string	Get(string key)
	{
		if(!initialized)	Init();
		// A missing key is returned unchanged, so untranslated text shows as its key.
		if(data.ContainsKey(key))
			return data[key] as string;
		else
			return key; 
	}

	public static void SetLanguage (string lan) 
	{
		SetLanguage(lan,false);
	}
}
