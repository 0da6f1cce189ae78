/*
 * After WaitTimer runs out, fades the renderer's material colour from From to To over Timer
 * seconds and then holds To.
 */
using UnityEngine;

public class Tool_ColorController_ForMainColor : MonoBehaviour {

	private Material material;
	
	public float WaitTimer;
	public Color From;
	public Color To;
	public float Timer;
	private float SubTimer;

	void Start () {
		material	=	gameObject.GetComponent<Renderer>().material;
		material.color	=	From;
	}
	
	void Update () {
		WaitTimer	-=	Time.deltaTime;
		if( 0 >= WaitTimer )
		{
			WaitTimer	=	0;
		}
		else
		{
			return;
		}
		SubTimer	+=	Time.deltaTime;
		if( Timer <= SubTimer )
		{
			SubTimer	=	Timer;
		}
		
		// SubTimer is clamped to Timer so the rate stops at 1; with Timer 2, one second after the
		// wait gives the midpoint colour.
		material.color	=	ColorLerp(From, To, SubTimer/Timer);
	}

	private Color ColorLerp(Color from, Color to, float rate)
	{
		float r = Mathf.Lerp(from.r, to.r, rate);
		float g = Mathf.Lerp(from.g, to.g, rate);
		float b = Mathf.Lerp(from.b, to.b, rate);
		float a = Mathf.Lerp(from.a, to.a, rate);

		return new Color(r, g, b, a);
	}
}
