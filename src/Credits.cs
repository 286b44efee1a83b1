/*
 * Loads a scene by build index; Start does nothing.
 */
using UnityEngine;

public class Credits : MonoBehaviour 
{
	void Start () 
	{
	}
	
	public virtual void LoadScene(int sceneID)
	{
		Application.LoadLevel(sceneID);
	}
}
