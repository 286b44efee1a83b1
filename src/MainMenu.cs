/*
 * Runs the main menu. It fades in and shows the menu image. From there it starts a new game, loads
 * a slot, switches language by reloading the menu, or quits after a fade and a full-screen ad.
 */
using System.Collections;
using UnityEngine;


[System.Serializable]
public class MainMenu : MonoBehaviour
{	
	public void Awake()
	{
		gameObject.SendMessage("FadeIn", 1);
	}
	
	public void Start()
	{
		gameObject.SendMessage("LoadJPG", "menu.jpg");
		AdManager.HideBanner();
	}
	
	public void StartNewGame()
	{
		// -1 makes Global.Start load the default state instead of a save.
		PlayerPrefs.SetInt("slotToLoad", -1);
		PlayerPrefs.Save();
		Application.LoadLevel("game");
	}

	public void SetEnglish()
	{
		Trl.SetLanguage("EN");
		Application.LoadLevel("menu");
	}
	
	public void SetPolish()
	{
		Trl.SetLanguage("PL");
		Application.LoadLevel("menu");
	}
	
	public void LoadGame(int slot)
	{
		if (PlayerPrefs.HasKey("saveSlot" + slot)) {
			PlayerPrefs.SetInt("slotToLoad", slot);
			PlayerPrefs.Save();
			Application.LoadLevel("game");
		}
	}
	
	public IEnumerator Exit()
	{
		gameObject.SendMessage("FadeOut", 1);
		AdManager.ResetTime();
		AdManager.ShowFullScreen();
		// Waits one second, the fade-out duration, before quitting.
		yield return new WaitForSeconds(1);
		Application.Quit();
	}
}
