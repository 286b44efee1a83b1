/*
 * When enabled, activates each preview object and has it reload through LoadPreview.
 */
using UnityEngine;

[System.Serializable]
public class PreviewManager : MonoBehaviour {

	public	GameObject[]	preview;
	
	public	void		OnEnable()
	{
		foreach(GameObject pr in preview)
		{
			pr.SetActive(true);
			pr.SendMessage("LoadPreview");
		}
	}
}
