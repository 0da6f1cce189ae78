/*
 * After WaitTimer runs out, fades the material's _TintColor property from From to To over Timer
 * seconds and then keeps To.
 */
using UnityEngine;

public class Tool_ColorController_ForTintColor : MonoBehaviour {

	private Material material;
	
	public float WaitTimer;
	public Color From;
	public Color To;
	public float Timer;
	private float SubTimer;

	void Start () {
		material	=	gameObject.GetComponent<Renderer>().material;
		material.SetColor( "_TintColor", From );
		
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
		
		// The rate is SubTimer over Timer, capped at 1; with Timer 4, one second after the wait
		// gives a quarter of the way.
		material.SetColor( "_TintColor", ColorLerp(From, To, SubTimer/Timer) );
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
