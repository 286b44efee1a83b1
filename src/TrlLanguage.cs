using UnityEngine;
using System.Collections;

public partial class Trl {

	/// <summary>
	/// Reads Resources/LAN/trl, one key and text a line split by a tab. With init the table starts
	/// afresh; without it the entries are laid over the loaded table and the choice is remembered.
	/// </summary>
	public static void SetLanguage (string lan, bool init) 
	{
		if(init)
			data	=	new Hashtable();
		else if(!initialized)
			Init();
		TextAsset	txt	=	Resources.Load(lan+"/trl") as TextAsset;
		if(txt)
			foreach(string line in txt.text.Replace("\r","").Split('\n'))
			{
				string[]	kv	=	line.Split('\t');
				if(kv.Length > 1)	data[kv[0]]	=	kv[1];
			}
		current		=	lan;
		initialized	=	true;
		changed		=	true;
		if(!init)
		{
			PlayerPrefs.SetString("Language",lan);
			PlayerPrefs.Save();
		}
	}
}
