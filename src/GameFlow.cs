/*
 * Drives the game scene. After it gathers sibling components, MainLoop runs each frame: it takes
 * the active background, lets characters and sounds act, shows the image, plays any dialog to its
 * end and applies one queued click. Side coroutines show the ad banner while a dialog runs and
 * reveal the click areas when the game is idle. Save writes the state to a PlayerPrefs slot, and
 * Load passes a slot to the next game scene through "slotToLoad".
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameFlow : MonoBehaviour
{
	public Backgrounds bkg;
	public Global global;
	public ClickAreas click;
	public Characters character;
	public Sounds sound;
	public Dialogs dialog;
	
	public GameObject bkg2;
	public Material black;
	
	int saveSlot;
	
	public GameObject helpButton;
	
	public string bkgFileName = string.Empty;
	Background oldBkg = null;
	
	public bool mouseDown = false;
	
	public void SetSaveSlot(int i)
	{
		saveSlot = i;
	}
	
	public void Awake()
	{
		// SendMessage reaches any component on this object that has a FadeIn method.
		gameObject.SendMessage("FadeIn", 1);
		renderer.material = black;
	}
	
	public IEnumerator Start()
	{
		yield return null;
		helpButton.SetActive(false);
		bkg = gameObject.GetComponent(typeof(Backgrounds)) as Backgrounds;
		global = gameObject.GetComponent(typeof(Global)) as Global;
		click = gameObject.GetComponent(typeof(ClickAreas)) as ClickAreas;
		character = gameObject.GetComponent(typeof(Characters)) as Characters;
		sound = gameObject.GetComponent(typeof(Sounds)) as Sounds;
		dialog = gameObject.GetComponent(typeof(Dialogs)) as Dialogs;
		yield return null;
		yield return null;
		StartCoroutine(CorutShowButtons());
		StartCoroutine(MainLoop());
		StartCoroutine(Banner());
	}
	
	public void Click()
	{
		// Clicks are ignored while a dialog or a sound is running; MainLoop consumes the flag.
		if (!dialog.Busy() && !sound.busy) mouseDown = true;
	}
	
	public void ShowHelp()
	{
		click.ShowButtons(global);
	}
	
	public void ExitToMenu()
	{
		SetSaveSlot(0);
		Save();
		Application.LoadLevel("menu");
	}
	
	public void Exit()
	{
		SetSaveSlot(0);
		Save();
		Application.LoadLevel("exit");	
	}
	
	public IEnumerator MainLoop()
	{
		while (true) {
			global.UpdateText();
			Background b = bkg.GetActiveBackground(global);
			if (b != null) {	
				b.UpdateGlobal(global);
				character.Proceed(global);
				// Sound playback finishes before the background image and the dialog are handled.
				yield return StartCoroutine(sound.Proceed(global));
				bkgFileName = b.GetFullFileName();
				gameObject.SendMessage("LoadJPG", bkgFileName);
				gameObject.SendMessage("SetDarkenPulse", bkg.isPulsing);
				global.UpdateText();
				yield return StartCoroutine(dialog.Proceed(global));
				global.UpdateText();
				if (mouseDown) {
					mouseDown = false;
					click.Proceed(global);			
				}
				global.UpdateText();
			}
			yield return null;
			}
	}
	
	public IEnumerator Banner()
	{
		bool banner = false;
		while (true) {
			yield return new WaitForSeconds(0.1f);
			// This check runs every 0.1 s, and the banner changes only when the dialog state
			// changes.
			if (!banner && dialog.Busy()) {
				AdManager.ShowBanner();
				banner = true;
			}
			else if (banner && !dialog.Busy()) {
				AdManager.HideBanner();
				banner = false;
			}
		}
	}
	
	public IEnumerator CorutShowButtons()
	{
		while (true) {
			// Every 10/3 s, about 3.33 s.
			yield return new WaitForSeconds(10f/3f);
			if (!dialog.Busy() && !sound.busy) 
				click.ShowButtons(global);
		}	
	}
	
	public void Save()
	{
		// Each slot uses three keys; for example, slot 2 writes "saveSlot2", "saveSlotBkg2" and
		// "saveSlotDescr2".
		PlayerPrefs.SetString("saveSlot" + saveSlot, global.GetSaveString());
		PlayerPrefs.SetString("saveSlotBkg" + saveSlot, bkgFileName);
		PlayerPrefs.SetString("saveSlotDescr" + saveSlot, global.GetSaveDescription());
		PlayerPrefs.Save();
	}
	
	public void Load(int slot)
	{
		if (PlayerPrefs.HasKey("saveSlot" + slot)) {
			PlayerPrefs.SetInt("slotToLoad", slot);
			PlayerPrefs.Save();
			Application.LoadLevel("game");
		}
	}
}
