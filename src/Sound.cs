/*
 * Holds one sound rule parsed from a space-separated line: background num, file name and ten data
 * pairs. It applies when num matches the current background and each of its first three pairs
 * equals some global pair; Proceed then passes pairs 3–8 to the global data and marks the rule
 * visited.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
	public	int			num;
	public	string		fileName;
	public	DataList	data;
	
	public	Sound()
	{
		data	=	new DataList();
	}
	
	public	void	ParseText(string	t)
	{
	string[]	p	=	LineParser.CleanSplit(t);
		num	= int.Parse(p[0]);
		fileName	= p[1];
		int	i	=	2;
		data.Init(10);
		foreach(DataPair dt in data.data)
		{
			// Tokens 2 through 11 fill the ten pairs in order.
			dt.ParseText(p[i]);
			i++;	
		}
	}
	
	public	string	GetSaveString()
	{
		string	back			=	""+num+" "+fileName+" ";
		foreach(DataPair d in data.data)
			back	+=	d.GetSaveString()+" ";
		return	back;
	}
	
	public	void	UpdateGlobal(Global global)
	{
		// Pairs (3,4), (5,6) and (7,8) are handed to IfSet.
		for(int i=3;i<9;i+=2)
			global.data.IfSet(data.GetByIndex(i),data.GetByIndex(i+1));	
	}
	
	public	bool	IsActive(Global	global)
	{
		if(num	!=	global.bkgNum)
			return	false;
		int	back	=	0;
		for(int i=0;i<3;i++)
			foreach(DataPair dd in global.data.data)
				if(data.data[i].Equal(dd))
				{
					back++;	
					break;
				}
		if(back	!=	3)
			return false;
		return true;
	}
		
	public	bool	Proceed(Global	global)
	{
		if(!IsActive(global))
			return	false;
		UpdateGlobal(global);
		data.GetByID("visited").text	=	"1";
		return	true;
	}
}
