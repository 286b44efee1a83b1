/*
 * Translates a TextMesh's text and appends num after a space, so num 3 gives the translation plus
 * " 3". The first text seen is kept as the key; TranslateFromStart takes the current text as a new
 * key.
 */
using UnityEngine;

[System.Serializable]
public class TranslatePlus : MonoBehaviour {

	private	string	oryginalText	=	"";
	
	public	int	num	=	1;
	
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
		txt.text		=	Trl.Get(oryginalText)+" "+num;
		txt.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);		
	}
	
	public	void	TranslateFromStart()
	{
		TextMesh	txt	=	(TextMesh)GetComponent(typeof(TextMesh));
		oryginalText	=	txt.text;
		Translate();
	}
	
}
