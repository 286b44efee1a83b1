/*
 * Parses and rewrites scene definitions. Each line holds a background number, an image file name
 * and ten id=value pairs. The first three pairs are conditions matched against Global's data, and
 * pairs 3 to 8 form three if/then updates. Backgrounds loads the lines from a resource at start
 * and picks the entry whose number equals global.bkgNum and whose three conditions all match.
 */
using UnityEngine;

[System.Serializable]
public class DataPair
{
	public string id = "null";
	public string text = "1";
	
	public virtual void ParseText(string t)
	{
		// Strings of three characters or fewer, or ones without exactly one '=', keep the defaults
		// id "null" and text "1".
		if(t.Length > 3)
		{
			string[] pair = t.Split('=');
			if(pair.Length == 2)
			{
				this.id   = pair[0];
				this.text = pair[1];
			}
		}
	}
	
	public virtual string GetSaveString()
	{
		return this.id+"="+this.text;
	}
	
	public virtual bool Equal(DataPair d)
	{
		return id == d.id && text == d.text;
	}
}
[System.Serializable]
public class DataList
{
	public DataPair[] data;
	
	public virtual void Init(int i)
	{
		data = new DataPair[i];
		for(int k=0;k<data.Length;k++) data[k] = new DataPair();
	}
	
	public virtual DataPair GetByIndex(int i)
	{
		return data[i];
	}
	
	/// <summary>
	/// Linear scan that returns the first match or null, so when ids are duplicated the later
	/// entries are never found.
	/// </summary>
	public virtual DataPair GetByID(string id)
	{
		foreach(DataPair d in this.data)
		{
			if(d.id == id) return d;
		}
		return null;
	}
	
	public virtual string GetSaveString()
	{
		string s = string.Empty;
		foreach(DataPair d in data)
		{
			// Every pair is followed by a tab, so the result ends with a trailing tab.
			s = s+d.GetSaveString()+"\t";
		}
		return s;
	}
	
	public virtual void Set(DataPair d)
	{
		DataPair dp = this.GetByID(d.id);
		if(dp != null) dp.text = d.text;
	}
	
	/// <summary>
	/// If the entry with d1's id currently holds d1's text, the entry with d2's id takes d2's text.
	/// A missing id on either side changes nothing.
	/// </summary>
	public virtual void IfSet(DataPair d1, DataPair d2)
	{
		DataPair dp1 = this.GetByID(d1.id);
		if(dp1 == null) return;
		
		if(dp1.text == d1.text) Set (d2);
		
	}
}
[System.Serializable]
public class Background 
{
	public int          num = 1;
	public string       fileName = string.Empty;
	public DataList     data = new DataList();
	
	public virtual void ParseText(string t)
	{
		string[] s = LineParser.CleanSplit(t);
		this.num = int.Parse(s[0]);
		int i = 1; 
		// Empty cells are skipped only before the file name. The ten pairs after it are read
		// without skipping, so the line needs ten more cells or indexing throws.
		while(s[i] == string.Empty) {i++;}
		this.fileName = s[i];
		i++;
		int j = 0;
		data.Init(10);
		while(j < 10)
		{
			data.GetByIndex(j).ParseText(s[i]);
			i++;
			j++;
		}
	}
	
	public virtual string GetSaveString()
	{
		return string.Empty+num+"\t"+fileName+"\t"+data.GetSaveString();
	}
	
	public virtual void UpdateGlobal(Global global)
	{
		// i = 3, 5, 7 applies the rules 3→4, 5→6 and 7→8 in that order, so an earlier rule can
		// satisfy the condition of a later one.
		for(int i=3;i<9;i+=2)
		global.data.IfSet(data.GetByIndex(i),data.GetByIndex(i+1));
	}
	
	public virtual string GetFullFileName()
	{
		// Names starting with "day" and the two listed files sit under a folder named by the
		// lower-cased Trl.ID(); all others sit under bg/.
		if(this.fileName[0] == 'd' && this.fileName[1] == 'a' && this.fileName[2] == 'y')
		{return Trl.ID().ToLower()+"/"+fileName;}
		
		if(this.fileName == "kilkadni.jpg" || this.fileName == "koniec.jpg")
		{return Trl.ID().ToLower()+"/"+fileName;}
		
		return "bg/"+fileName;
	}
}
[System.Serializable]
public class Backgrounds : MonoBehaviour 
{
	public Background[] background;
	public bool isPulsing;
	
	void Start () 
	{
		TextAsset textFile = Resources.Load ("Data/background_default") as TextAsset;
		if (textFile)ParseText (textFile.text);
	}
	
	public virtual void ParseText(string t)
	{
		// A trailing newline is dropped, so it leaves no empty last line to parse.
		string[] cell = t.TrimEnd('\r', '\n').Split('\n');
		
		background = new Background[cell.Length]; 
		for(int i=0;i<cell.Length;i++)
		{
			background[i] = new Background();
			background[i].ParseText(cell[i]);
		}
	}
	
	public virtual string GetSaveString()
	{
		string s = string.Empty;
		foreach(Background bkg in this.background)
		{
			s += bkg.GetSaveString()+"\n";
		}
		return s;
	}
	
	public virtual Background GetActiveBackground(Global global)
	{
		foreach(Background b in this.background)
		{
			if(b.num != global.bkgNum) continue;
			
			// There is no break here, unlike Character.IsActive, so a duplicated global pair
			// counts twice and can push sm past 3.
			int sm =0;
			for(int i =0;i<3;i++)
			{
				foreach(DataPair dp in global.data.data)
				{
					if(b.data.data[i].Equal(dp)) sm++;
				}
			}
			
			if(sm == 3) 
			{
				// Pulsing is set when this background's visited entry holds "2". A background with
				// no visited id throws here.
				isPulsing = b.data.GetByID("visited").text == "2";
				return b;
			}
		}
		// When nothing matches, the error is logged and global state is saved before null is
		// returned.
		Debug.LogError("No background found!");
		global.Save();
		
		return null;
	}
	
	/// <summary>
	/// Uses the same matching as GetActiveBackground, but logs each matching pair, leaves isPulsing
	/// as it is and does not save on failure.
	/// </summary>
	public virtual Background ProceedBackgroundGetActiveBackground(Global global)
	{
		foreach(Background b in this.background)
		{
			if(b.num != global.bkgNum) continue;
			
			int sm =0;
			for(int i =0;i<3;i++)
			{
				foreach(DataPair dp in global.data.data)
				{
					if(b.data.data[i].Equal(dp)) 
					{
						sm++;
						Debug.Log("match: "+dp.id+"="+dp.text);
					}
				}
			}
			
			if(sm == 3) 
			{
				return b;
			}
		}
		Debug.LogError("No background found!");
		return null;
	}
}
