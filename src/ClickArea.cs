/*
 * Defines clickable rectangles in a 1024x768 layout, each moving the game from one background
 * number to another when clicked while its three conditions match global state. ClickAreas loads
 * them from a resource and, on Proceed, tests the mouse position from the last area to the first.
 * It also places highlight quads over the active areas in ShowButtons.
 */
using UnityEngine;

[System.Serializable]
public class ClickArea 
{
	public int      bkgNum;
	public int    bkgToNum;
	public int          x = 0;
	public int          y = 0;
	public int          w = 1024;
	public int          h = 768;
	public DataList data  = new DataList();
	public virtual void ParseText(string t)
	{
		string[] s = LineParser.CleanSplit(t);
		this.bkgNum = int.Parse(s[0]);
		this.bkgToNum = int.Parse(s[1]);
		this.x = int.Parse(s[2]);
		this.y = int.Parse(s[3]);
		this.w = int.Parse(s[4]);
		this.h = int.Parse(s[5]);
		int i = 6; 
		this.data.Init(10);
		foreach(DataPair dp in this.data.data)
		{
			dp.ParseText(s[i]);
			i++;
		}
	}
	public virtual string GetSaveString()
	{
		string s = string.Empty
		+this.bkgNum+" "
	   +this.bkgToNum+" "
		+this.x+" "
		+this.y+" "
		+this.w+" "
		+this.h+" "
		;
		foreach(DataPair dp in this.data.data)
		{
			s += dp.GetSaveString()+" ";
		}
		return s;
	}
	public virtual bool InArea(Vector2 p)
	{ 
		// Maps a screen point into the 1024x768 space of a centred 4:3 view with side bars. At
		// 1920x1080, ww = 1440 and blackW = 240, so screen x 960 becomes 512.
		int    ww =Screen.height*4/3;
		
		int blackW = (Screen.width-ww)/2;
       
		
		p.x = p.x-blackW;
        
		p.x = p.x*1024/ww ;
		
		// y is flipped so that layout y 0 is the top of the screen.
		p.y = 768-p.y*768/Screen.height;
		// The comparisons are strict, so points exactly on an edge do not count as inside.
		return this.x < p.x && p.x < this.x+this.w && this.y < p.y && p.y < this.y+this.h;
	}
	public virtual Vector3 GetScreenPos()
	{
		// Converts the rectangle centre to the range -0.5 to 0.5 with y pointing up, so the full
		// 1024x768 area maps to (0,0). w/2 and h/2 use integer division.
		float px = -0.5f+(float)(x+(w/2))/1024f;
		float py =  0.5f-(float)(y+(h/2))/768;
		
		return new Vector3(px,py,-1f);
	}
	
	public virtual Vector3 GetScale()
	{
		float py = (float)h/768;
		float px = (float)w/1024;
		return new Vector3(px,py,1f);
	}
	
	public virtual void UpdateGlobal(Global global)
	{
		// bkgNum is switched before the rules run; IfSet only reads and writes global.data.
		global.bkgNum = bkgToNum;
		for(int i=3;i<9;i+=2)
		global.data.IfSet(data.GetByIndex(i),data.GetByIndex(i+1));
	}
	
	public virtual bool IsActive(Global global)
	{
		if(this.bkgNum != global.bkgNum) return false;
		
		int sm =0;
		for(int i = 0; i<3;i++)
		{
			foreach(DataPair dp in global.data.data)
			{
				if(this.data.data[i].Equal(dp)) {sm++;break;}
			}
		}
		return sm == 3;
	}
	
	public virtual bool Proceed(Global global, Vector2 v)
	{
		if(this.bkgNum != global.bkgNum || !InArea(v) || !IsActive(global)) return false;
		UpdateGlobal(global);
		data.GetByID("visited").text = "1";
		return true;
	}
}
[System.Serializable]
public class ClickAreas : MonoBehaviour 
{
	public ClickArea[] area;
	public GameObject[] quad;
	
	public bool showButtons;
	
	void Start () 
	{
		this.HideButtons();
		this.Load();
	}
	
	public virtual void Load()
	{
		TextAsset textFile = Resources.Load ("Data/button") as TextAsset;
		if(textFile)ParseText(textFile.text);
	}
	
	public virtual void ParseText(string t)
	{
		string[] cell = t.TrimEnd('\r', '\n').Split('\n');
		this.area = new ClickArea[cell.Length];
		for(int k=0;k<this.area.Length;k++)
		{ 
			this.area[k] = new ClickArea();
			this.area[k].ParseText(cell[k]);
		}
	}
	
	public virtual string GetSaveString()
	{
		string s = string.Empty;
		foreach(ClickArea c in this.area)
		{
			s += c.GetSaveString()+"\n";
		}
		return s;
	}

	public virtual void Proceed(Global global)
	{
		// Areas are scanned from last to first, so later lines in the file win where areas
		// overlap, and at most one area fires per call.
		int j = this.area.Length;
		while(j > 0)
		{ j--;
			if(this.area[j].Proceed(global, Input.mousePosition))
			{
				HideButtons();
				break;
			}
		}
	}
	
	public virtual void HideButtons()
	{
		foreach(GameObject g in this.quad)
		{ 
			g.SetActive(false);
		}
	}
	
	public virtual void ShowButtons(Global global)
	{
		int i = 0;
		int j = this.area.Length;
		while(j > 0)
		{ j--;
			ClickArea c=this.area[j];
			// Only as many areas as there are quads can be highlighted.
			if(i < quad.Length && c.IsActive(global))
			{ 
				quad[i].SetActive(true);
				quad[i].transform.localPosition = c.GetScreenPos();
				quad[i].transform.localScale = c.GetScale();
				quad[i].SendMessage("ResetPulse");
				
				// A full-screen area still gets its quad, but it ends the loop so no further quads
				// are placed.
				if(c.x ==0 && c.y == 0 && c.w == 1024 && c.h == 768) return;
				i++;
			}
		}
	}
}
