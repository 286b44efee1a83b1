/*
 * Shows a background or character image on this object through LoadJPG and labels it with the
 * background number or the character file name.
 */
using UnityEngine;

[System.Serializable]
public class Node : MonoBehaviour
{
	public Background bkg;
	public TextMesh tm;
	
	public void Start()
	{
	}
	
	public void SetBackground(Background b)
	{
		bkg = b;
		gameObject.SendMessage("LoadJPG", bkg.GetFullFileName());
		tm.text = string.Empty + bkg.num;
	}
	
	public void SetCharacter(Character c)
	{
		gameObject.SendMessage("LoadJPG", "characters/" + c.fileName);
		tm.text = string.Empty + c.fileName;
	}

	/// <summary>
	/// Valid only after SetBackground, because SetCharacter does not set bkg.
	/// </summary>
	public int GetNum()
	{
		return bkg.num;
	}
}
