/*
 * Loads character placement rules from a resource; each line gives a background number, an image
 * name and ten id=value pairs. Characters.Proceed runs every character whose number and first
 * three conditions match global state. It applies that character's update rules, marks it visited,
 * and shows up to three matches on the npc objects with fixed x layouts, hiding the unused slots.
 */
using UnityEngine;

[System.Serializable]
public class Character 
{
	public int num;
	public string fileName;
	public DataList data = new DataList();
	
	public virtual void ParseText(string t)
	{
		string[] s = LineParser.CleanSplit(t);
		this.num = int.Parse(s[0]);
		this.fileName = s[1];
		// Cells s[2] through s[11] must exist, or parsing throws.
		int i = 2; 
		this.data.Init(10);
		foreach(DataPair dp in this.data.data)
		{
			dp.ParseText(s[i]);
			i++;
		}
	}
	
	public virtual string GetSaveString()
	{
		// Fields are separated by spaces here, unlike the tabs Background uses.
		string s = string.Empty+this.num+" "+this.fileName+" ";
		foreach(DataPair dp in this.data.data)
		{
			s += dp.GetSaveString()+" ";
		}
		return s;
	}
	
	public virtual void UpdateGlobal(Global global)
	{
		for(int i=3;i<9;i+=2)
		global.data.IfSet(data.GetByIndex(i),data.GetByIndex(i+1));
	}
	public virtual bool IsActive(Global global)
	{
		if(this.num != global.bkgNum) return false;
		
		int sm =0;
		for(int i = 0; i<3;i++)
		{
			foreach(DataPair dp in global.data.data)
			{
				// The break keeps one condition from counting twice, so sm reaches 3 only when
				// each of the three conditions finds a match.
				if(this.data.data[i].Equal(dp)) {sm++;break;}
			}
		}
		return sm == 3;
	}
	
	public virtual bool Proceed(Global global)
	{
		if(!IsActive(global)) return false;
		UpdateGlobal(global);
		// Visited is marked in the character's own data, not in global state.
		data.GetByID("visited").text = "1";
		return true;
	}
}
[System.Serializable]
public class Characters : MonoBehaviour 
{
	public GameObject[] npc;
	public Texture2D texture;
	public Character[] 	character;
	
	void Start () 
	{
		// Hide runs before Load, so every npc renderer starts invisible.
		Hide();
		Load();
	}
	
	public virtual void Load()
	{
		TextAsset textFile = Resources.Load ("Data/character_default") as TextAsset;
		if(textFile)ParseText(textFile.text);
	}
	
	public virtual void ParseText(string t)
	{
		string[] cell = t.TrimEnd('\r', '\n').Split('\n');
		character = new Character[cell.Length];
		for(int k=0;k<character.Length;k++)
		{
			character[k] = new Character();
			character[k].ParseText(cell[k]);
		}
	}
	
	public virtual string GetSaveString()
	{
		string s = string.Empty;
		foreach(Character c in this.character)
		{
			s += c.GetSaveString()+"\n";
		}
		return s;
	}
	
	public virtual void Hide()
	{
		foreach(GameObject g in this.npc)
		{
			g.renderer.enabled = false;
		}
	}
	
	public virtual void Proceed(Global global)
	{
	
		int j =0;
		foreach(Character c in this.character)
		{
			// Every active character runs Proceed and updates global state, even past the third;
			// only the first three get an npc slot. Because each call changes global, later
			// characters are tested against the updated state.
			if(c.Proceed(global) == true && j < 3)
			{
				npc[j].SendMessage("LoadJPGDelay", "characters/"+c.fileName);
				j++;
			}
		}
		
		// One character is centred. Two sit at ±0.18. Three place the first centred, the second at
		// -0.31 and the third at 0.29.
		if(j == 1) 
		{
			Vector3 p0 = npc[0].transform.localPosition; p0.x = 0f; npc[0].transform.localPosition = p0;
		} 
		else if(j == 2)
		{
			Vector3 p0 = npc[0].transform.localPosition; p0.x = -0.18f; npc[0].transform.localPosition = p0;
			Vector3 p1 = npc[1].transform.localPosition; p1.x =  0.18f; npc[1].transform.localPosition = p1;
		}
		else if(j == 3)
		{
			Vector3 p0 = npc[0].transform.localPosition; p0.x = 0f; npc[0].transform.localPosition = p0;
			Vector3 p1 = npc[1].transform.localPosition; p1.x = -0.31f; npc[1].transform.localPosition = p1;
			Vector3 p2 = npc[2].transform.localPosition; p2.x =  0.29f; npc[2].transform.localPosition = p2;
		}
		
		// Unused slots are hidden; for example, j = 1 hides npc[1] and npc[2].
		for(int i=j;i<3;i++) npc[i].renderer.enabled = false;
	}
}
