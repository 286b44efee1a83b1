/*
 * Scales the x position by the screen aspect relative to 4:3; for example, 16:9 gives r of about
 * 1.33.
 */
using UnityEngine;

public class Anchor : MonoBehaviour 
{
	
	void Start () 
	{
		float r = (float)Screen.width *3/(Screen.height*4);
		float x = transform.position.x*r;
		
		Vector3 pos = transform.position; pos.x =x;
		transform.position = pos;

	}
}
