/*
 * While pulse is on, cycles the colour between 0.6 and 1.0 brightness, one cycle about every 3.3
 * seconds.
 */
using UnityEngine;

public class DarkenPulse : MonoBehaviour
{
	public float time = 0f;
	public bool pulse = false;
	
	public void SetDarkenPulse(bool b)
	{
		pulse = b;
		// Switching the pulse off restores plain white.
		if(!b) GetComponent<Renderer>().material.SetColor ("_Color",new Color(1,1,1,1));
		
	}
	
	void Update () 
	{
		if(pulse)
		{
			float power = 0.8f+Mathf.Sin(6.28f*time)*0.2f;	
			GetComponent<Renderer>().material.SetColor ("_Color",new Color(power,power,power,1));
			
			time += Time.deltaTime*0.3f;
			if(time > 1) time -= 1;
		}
	}
}
