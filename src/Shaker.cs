/*
 * Jiggles the object's local rotation. StartShake stores the duration and strength and repeats
 * CameraShake every frequency seconds. CameraShake alternates between a random offset on each axis
 * and the angle captured at Start. Update counts the duration down and calls StopShake, which
 * cancels the repeat and restores that angle.
 */
using UnityEngine;

public class Shaker : MonoBehaviour
{
	Vector3		DefaultAngle;
	bool		ShakeStatus;
	float		ShakeTimer;
	float		ShakeStrength;
	
	void Start()
	{
		DefaultAngle	=	transform.localEulerAngles;
	}

	public void StartShake(float timer, float strength, float frequency)
	{
		ShakeTimer		=	timer;
		ShakeStrength	=	strength;
		CancelInvoke	("CameraShake");
		InvokeRepeating ("CameraShake",	0.0f, frequency);
	}

	public void StopShake()
	{
		CancelInvoke	("CameraShake");
		ShakeStatus		=	false;
		transform.localEulerAngles	=	DefaultAngle;
	}
	
	private void CameraShake()
	{
		Vector3 angle;
		if(!ShakeStatus)
		{
			ShakeStatus		=	true;
			angle			=	new Vector3(transform.localEulerAngles.x + Random.Range(-ShakeStrength, ShakeStrength),
			                           	transform.localEulerAngles.y + Random.Range(-ShakeStrength, ShakeStrength),
			                           	transform.localEulerAngles.z + Random.Range(-ShakeStrength, ShakeStrength));
		}
		else
		{
			ShakeStatus		=	false;
			angle			=	DefaultAngle;
		}
		
		transform.localEulerAngles	=	angle;
	}

	private void Update()
	{
		// A timer of zero or less never reaches StopShake, so the shake repeats until StopShake is
		// called directly.
		if( 0 < ShakeTimer )
		{
			ShakeTimer	-=	Time.deltaTime;
			if( 0 >= ShakeTimer )
			{
				ShakeTimer	=	0;
				StopShake();
			}
		}
	}
}
