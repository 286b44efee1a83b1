/*
 * Shows a button for each of the five save slots, 0 to 4, only when that slot has a save, and
 * starts the game scene with the chosen slot stored in "slotToLoad".
 */
using UnityEngine;

[System.Serializable]
public class LoadMenu : MonoBehaviour
{		
	public GameObject[] button;
	
	public void Start()
	{
		for (int i = 0; i < 5; i++) button[i].SetActive(PlayerPrefs.HasKey("saveSlot" + i));
	
	}
	
	public void Load(int slot)
	{
		if (PlayerPrefs.HasKey("saveSlot" + slot)) {
			PlayerPrefs.SetInt("slotToLoad", slot);
			PlayerPrefs.Save();
			Application.LoadLevel("game");
		}
	}
	
	public void MainMenu()
	{
		Application.LoadLevel("menu");		
	}
	
}
