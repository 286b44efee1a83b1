/*
 * Loads sound rules from a text resource, one per line, and plays the clip of a rule that fires.
 * Proceed checks rules in order; each that fires updates the global data, and the first whose file
 * name matches a clip plays it, keeps busy true for its length, then ends the coroutine, leaving
 * later rules unchecked.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Sounds : MonoBehaviour {

	public	Sound[]		sound;
	public	AudioClip[]	clip;
	public	bool		busy;
		
	public	void	Start()
	{
		Load();	
	}
		
	public	void	Load()
	{
		TextAsset	txt		=	Resources.Load("Data/sound_default") as TextAsset;
		if(txt)
			ParseText(txt.text);
	}
	
	public	void	ParseText(string	t)
	{
		string[]	f	=	t.TrimEnd('\r', '\n').Split('\n');
		// One Sound per line; a trailing newline in the file yields no extra entry.
		sound	=	new	Sound[f.Length];
		for(int s	=	0;	s	<	sound.Length;	s++)
		{
			sound[s]	=	new Sound();
			sound[s].ParseText(f[s]);
		}
	}
	
	public	string	GetSaveString()
	{
		string	back	=	"";
		foreach(Sound s	in	sound)
			back	+=	s.GetSaveString()+"\n";
		return	back;
	}
	
	public	IEnumerator	Proceed(Global	global)
	{
		for(int i=0;i<sound.Length;i++)
			if(sound[i].Proceed(global))
				for(int j=0;j<clip.Length;j++)		
					if(clip[j].name	==	sound[i].fileName)
					{
						audio.clip		=	clip[j];
						audio.Play();
						busy			=	true;
						yield return new WaitForSeconds(clip[j].length);
						busy			=	false;
						yield break;
					}
	}	
}
