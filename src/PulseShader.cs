/*
 * Pulses the material's tint alpha between 0 and 0.3 in a sine wave, one cycle about every 3.3
 * seconds.
 */
using UnityEngine;

[System.Serializable]
public class PulseShader : MonoBehaviour	
{
	public	float	time	=	-0.25f;
					
	public	void	OnEnable() { ResetPulse(); }
		
	public	void	ResetPulse()
	{
		// At -0.25 the sine is -1, so each pulse starts fully transparent.
		time						=	-0.25f;
		renderer.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,0));
	}
	
	public	void	Update()
	{
		float	offset	=	(Mathf.Sin(6.28f*time) + 1)*0.15f;
		renderer.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,offset));
		time					+=	Time.deltaTime*0.3f;
		if(	time	>	1	)
			time				-=	1;
	}
	
}
