/*
 * Persists across scenes and follows the device's physical orientation. It switches the screen
 * only to orientations whose flags are enabled, and by default only the two landscape ones are
 * allowed.
 */
using UnityEngine;

public class MUI_AutoRotation : MonoBehaviour 
{
	DeviceOrientation orientation;
	
	public bool landscapeRight = true;
	public bool landscapeLeft = true;
	public bool portrait = false;
	public bool portraitUpsideDown = false;
	
	void Start () 
	{
		DontDestroyOnLoad(gameObject);
		
		AdjustOrientation();
	}
	
	void Update () 
	{
		// Work happens only when the reading changes. FaceUp, FaceDown and Unknown match no case
		// and leave the screen orientation unchanged.
		if( orientation != Input.deviceOrientation )
			AdjustOrientation();
	}
	
	void AdjustOrientation()
	{
		// The reading is stored before the switch, so a disabled orientation is not retried every
		// frame.
		orientation = Input.deviceOrientation;
		
		switch( orientation )
		{
		case DeviceOrientation.LandscapeLeft:
			if( landscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft )
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			break;
		case DeviceOrientation.LandscapeRight:
			if( landscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight )
				Screen.orientation = ScreenOrientation.LandscapeRight;
			break;
		case DeviceOrientation.Portrait:
			if( portrait && Screen.orientation != ScreenOrientation.Portrait )
				Screen.orientation = ScreenOrientation.Portrait;
			break;
		case DeviceOrientation.PortraitUpsideDown:
			if( portraitUpsideDown && Screen.orientation != ScreenOrientation.PortraitUpsideDown )
				Screen.orientation = ScreenOrientation.PortraitUpsideDown;
			break;
		}
	}
}
