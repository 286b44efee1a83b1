/*
 * Runs the conversation UI. Proceed picks the first Dialog whose IsActive accepts the current
 * Global state, loads its text lines, pages them six at a time into the text mesh, and between
 * pages waits for a click or a choice. Busy is true while a dialog runs, and GameFlow polls it.
 * The UI buttons reach the coroutine only through the clicked and choice fields.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Dialogs : MonoBehaviour
{
	public TextMesh tm;
	public TextMesh charName;
	public GameObject nextButton;
	
	public Dialog[] dialog;
	
	public string lang = "PL";
	
	public string[] linesList;
	public int linesShown;
	
	Dialog activeDialog = null;
	public bool clicked = false;
	
	public GameObject[] choiceButtons;
	/// <summary>
	/// Stays -1 until ClickDialogChoice stores a button index; Proceed resets it to -1 and polls
	/// until it reaches zero or more.
	/// </summary>
	public int choice = -1;
	public bool hasChoice = false;
	
	public void Start()
	{
		activeDialog = null;
		Load();
	}
	
	public void Load()
	{
		TextAsset txt = Resources.Load("Data/text_default") as TextAsset;
		if (txt) ParseText(txt.text);		
		activeDialog = null;
	}
	
	public void ParseText(string t)
	{
		// One Dialog per line of the data file; a trailing newline adds no empty last line.
		string[] dlist = t.TrimEnd('\r', '\n').Split('\n');
		dialog = new Dialog[dlist.Length];
		for (int i = 0; i < dialog.Length; i++) {
			dialog[i] = new Dialog();
			dialog[i].ParseText(dlist[i]);
		}
	}

	public string GetSaveString()
	{
		string s = string.Empty;
		foreach (Dialog d in dialog) {
			s += d.GetSaveString() + "\n";
		}
		return s;
	}
	
	public bool Busy()
	{
		return activeDialog != null;
	}
	
	public void ClickDialog()
	{
		clicked = true;
	}
	
	/// <summary>
	/// The choice buttons and the next button are always set to opposite states.
	/// </summary>
	public void ButtonsSetActive(bool a)
	{
		foreach (GameObject go in choiceButtons) go.SetActive(a);
		nextButton.SetActive(!a);
	}

	public void ClickDialogChoice(int i)
	{
		choice = i;
	}
	
	public IEnumerator Proceed(Global global)
	{
		ButtonsSetActive(false);
		
		// select first active dialog to display
		for (int i = 0; i < dialog.Length; i++) {
			if (dialog[i].IsActive(global)) {
				activeDialog = dialog[i];
				// A dialog offers choices only when its "dialog_list" entry is exactly "1".
				hasChoice = dialog[i].data.GetByID("dialog_list").text == "1";
				linesShown = 0;
				// load
				TextAsset txt = Resources.Load(Trl.ID() + "/" + dialog[i].fileName) as TextAsset;
				if (txt) {
					linesList = txt.text.TrimEnd('\r', '\n').Split('\n');
					tm.text = txt.text;
					charName.gameObject.SetActive(true);
					charName.text = global.GetCharacterName();
					if (charName.text == string.Empty) charName. gameObject.SetActive(false);
				}
				else {
					// The fallback shows the missing resource path as two dialog lines, so the
					// paging loop below still runs.
					linesList = new string[2];
					linesList[0] = "File not found";
					linesList[1] = Trl.ID() + "/" + dialog[i].fileName;
				}
				break;
			}
		}
		
		if (activeDialog != null)
		{
			while (linesShown < linesList.Length)
			{
				// display lines until limit or EOF
				tm.text = string.Empty;
				int n = 0;
				while (linesShown < linesList.Length && n < 6)
				{
					tm.text += linesList[linesShown] + "\n";
					// With choices, two blank lines follow the first line of a page that starts
					// within the last two lines; with 8 lines the second page starts at index 6,
					// which is greater than 5, so the gap is added.
					if (hasChoice && n == 0 && linesShown > linesList.Length - 3) tm.text += "\n\n";
					linesShown += 1;
					n += 1;
				}
				tm.gameObject.SetActive(true);
		
				yield return null;
		
				// Cleared only after the page has been shown for a frame, so an earlier click does
				// not skip it.
				clicked = false;
		
				if (hasChoice && linesShown >= linesList.Length) {
					// flag end of dialog, show choice buttons
					ButtonsSetActive(hasChoice);
					choice = -1;
					while (choice < 0) yield return null;
					ButtonsSetActive(false);
					// Proceed runs after every page, but the choice is applied only after the
					// final page.
					activeDialog.Proceed(global);
					activeDialog.UpdateGlobalFromChoice(global, choice);
					global.UpdateText();
				}
				else {
					while (!clicked) yield return null;				
					activeDialog.Proceed(global);
				}
			}
			activeDialog = null;
		}
		
		tm.gameObject.SetActive(false);
	}
	
}
