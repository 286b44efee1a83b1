/*
 * Holds the game state as a background number plus a list of data pairs. Start loads it from the
 * slot named by "slotToLoad" or from the default resource, and GetSaveString writes it back in the
 * same line format. Tab toggles an on-screen dump of the state.
 */
using UnityEngine;

[System.Serializable]
public class Global : MonoBehaviour
{
	public TextMesh tm;
	public int bkgNum;
	public DataList data;
	public bool showText = false;
	
	public Global()
	{
		data = new DataList();
	}
	
	public void Start()
	{
		// A new game sets -1 here, and the defaults load in that case and also when the named save
		// is missing.
		if (PlayerPrefs.HasKey("slotToLoad") && PlayerPrefs.GetInt("slotToLoad") > -1) {
			int s = PlayerPrefs.GetInt("slotToLoad");
			if (PlayerPrefs.HasKey("saveSlot" + s)) {
				string t = PlayerPrefs.GetString("saveSlot" + s);
				ParseText(t);
			}
			else Load();
		}
		else Load();
		
		data.GetByID("lasttext").text = "" + 0;			
	}
	
	public void Load()
	{
		TextAsset txt = Resources.Load("Data/global_default") as TextAsset;
		if (txt) ParseText(txt.text);
		UpdateText();
	}
	
	public void ParseText(string t)
	{
		// Spaces become tabs; for example, "3\nday 1" gives bkgNum 3 and one data line "day\t1".
		t = t.Replace(" ", "\t");
		t = t.Replace("\r", string.Empty);
		string[] tlist = t.TrimEnd('\n').Split('\n');
		bkgNum = int.Parse(tlist[0]);

		data.Init(tlist.Length-1);
		for (int i = 0; i < tlist.Length-1; i++) {
			data.GetByIndex(i).ParseText(tlist[i+1]);
		}
	}
	
	public string GetCharacterName()
	{
		string c = data.GetByID("char").text;
		// "anon" yields an empty name, which makes Dialogs hide the name label.
		return c == "Nate" ? "Nathan" : c == "anon" ? string.Empty : c;		
	}	
	
	public string GetSaveString()
	{
		string s = "" + bkgNum + "\n";
		foreach (DataPair dp in data.data) s += dp.GetSaveString() + "\n";
		// Drops the final newline, which is always present because the bkgNum line ends with one.
		s = s.Substring(0, s.Length-1);
		return s;
	}

	public string GetSaveDescription()
	{
		return Trl.Get("tDay") + " " + data.GetByID("day").text + "\n" + GetCharacterName();
	}

	public void UpdateText()
	{
		tm.gameObject.SetActive(true);
		tm.text = "" + bkgNum + "\n";
		bool first = true;
		foreach (DataPair dp in data.data) {
			// The separator alternates between three spaces and a newline, so each line shows two
			// pairs.
			tm.text += dp.GetSaveString() + (first ? "   " : "\n");
			first = !first;
		}
		if (!showText) tm.gameObject.SetActive(false);		
	}
	
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Tab)) {
			showText = !showText;
			UpdateText();
		}
	}
	
	public void Save()
	{
	}
}
