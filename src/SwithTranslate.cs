/*
 * Replaces a TextMesh's text with its translation, keeping the first text seen as the key so later
 * calls translate the key rather than already translated text.
 */
using UnityEngine;

[System.Serializable]
public class SwithTranslate : MonoBehaviour {

	private	string	oryginalText	=	"";
	
	public	void	Start()
	{
		Translate();	
	}
			
	public	void	Translate()
	{
		TextMesh	txt	=	(TextMesh)GetComponent(typeof(TextMesh));
		if(!txt)	return;
		if(oryginalText	==	"")
			oryginalText	=	txt.text;
		txt.text		=	Trl.Get(oryginalText);
		txt.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);		
	}
	
	public	void	TranslateFromStart()
	{
		TextMesh	txt	=	(TextMesh)GetComponent(typeof(TextMesh));
		// Takes whatever the text is now as the new key.
		oryginalText	=	txt.text;
		Translate();
	}
}
