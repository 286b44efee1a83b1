/*
 * Holds a dialog entry parsed from a line of a background number, a file name and fifteen id=value
 * pairs. Pairs 0 to 2 are conditions, pairs 3 to 8 hold three update rules, and pairs from 10
 * onward hold choice rules.
 */
using UnityEngine;

[System.Serializable]
public class Dialog 
{
	public int num;
	public string fileName;
	public DataList data = new DataList();
	
	public virtual void ParseText(string t)
	{
		string[] s = LineParser.CleanSplit(t);
		this.num = int.Parse(s[0]);
		this.fileName = s[1];
		int i = 2; 
		this.data.Init(15);
		foreach(DataPair dp in this.data.data)
		{
			dp.ParseText(s[i]);
			i++;
		}
	}
	
	public virtual string GetSaveString()
	{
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
	
	public virtual void UpdateGlobalFromChoice(Global global, int choice)
	{
		// Choice 0 uses pairs 10→11 and choice 1 uses 12→13. Choice 2 would read index 15, which
		// is past the fifteen pairs.
		global.data.IfSet(data.GetByIndex(10+choice*2),data.GetByIndex(11+choice*2));
	}
	
	public virtual bool IsActive(Global global)
	{
		if(this.num != global.bkgNum) return false;
		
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
	
	public virtual bool Proceed(Global global)
	{
		// Unlike Character.Proceed, this makes no activity check, so callers must test IsActive
		// first.
		UpdateGlobal(global);
		data.GetByID("visited").text = "1";
		return true;
	}
}
