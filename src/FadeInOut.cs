/*
 * Fades the screen by drawing a full-screen black single-pixel texture each OnGUI call, with alpha
 * moving linearly from 1 to 0 to fade in, or from 0 to 1 to fade out.
 */
using UnityEngine;

[System.Serializable]
public class FadeInOut : MonoBehaviour
{
	private Texture2D theTexture;
	
	private float StartTime = -2;
	private float duration;
	private Color color;
	private bool isActive;
	private bool fadeIn;
	
	public void Start () {
		theTexture = new Texture2D(1,1);	
	}

	public void FadeIn(float dur)
	{
		// Reuses FadeOut to reset the timer, duration and colour, then flips the direction.
		FadeOut(dur);
		fadeIn = true;
	}
	
	public void FadeOut(float dur) 
	{		
		StartTime = Time.time;
		duration = dur;
		color = Color.black;
		isActive = true;
		fadeIn = false;
	}
		
	public void OnGUI()
	{
		if(isActive) {
			var elapsed = Time.time - StartTime;
			
			if(elapsed <= duration) {
				// With dur 1 and 0.25 s elapsed, a fade in gives alpha 0.75.
				if (fadeIn) color.a = Mathf.Lerp(1f, 0, elapsed/duration);
				else color.a = Mathf.Lerp(0 , 1f, elapsed/duration);
		 
				theTexture.SetPixel(0, 0, color);
				theTexture.Apply();
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), theTexture);
			}
			else {
				isActive = false;
			}
		}
	}
}
