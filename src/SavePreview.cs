/*
 * Shows a save slot's background image and description from PlayerPrefs keys suffixed with num.
 */
using UnityEngine;

[System.Serializable]
public class SavePreview : MonoBehaviour {

	public	int			num	=	1;
	public	TextMesh	tm;

	public	void	Start()
	{
		LoadPreview();
	}
	
	public	void	LoadPreview()
	{
		if(PlayerPrefs.HasKey("saveSlotBkg"+num))
			gameObject.SendMessage("LoadJPG", PlayerPrefs.GetString("saveSlotBkg"+num));
		else
			gameObject.SetActive(false);
		if(tm)
			if(PlayerPrefs.HasKey("saveSlotDescr"+num))
				tm.text	=	PlayerPrefs.GetString("saveSlotDescr"+num);
			else
				tm.text	=	Trl.Get("tEmptySlot");	
	}

}
