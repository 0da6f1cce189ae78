/*
 * Draws an integer as sprite digits, one Image slot per digit with the most significant first, and
 * SetNumber stores the value and redraws it.
 */
using UnityEngine;

public class NumberDisplay : MonoBehaviour {

	public UnityEngine.UI.Image[] Number;
	public Sprite[] Base;
	private int Num = 0;
	public bool isZeroOnFrontAvailable = false;

	// Use this for initialization
	void Start () 
	{
	}
	
	public void SetNumber(int num)
	{
		Num = num;
		Display();
	}

	private void Display()
	{
		int num = Num;
		int size = Number.Length;
		int[] numAry = new int[size];
		bool isStart = false;
		int start = 0;

		// Each slot takes the quotient by its power of ten once the earlier digits' share is
		// removed; with three slots, 42 gives 0, 4, 2.
		for( int n=0; n<size; n++ )
		{
			if( 0 < n )
			{
				num -= numAry[n-1]*(int)Mathf.Pow(10, size-n);
			}
			if( size-1 == n )
			{
				numAry[n] = num;
			}
			else
			{
				numAry[n] = num/(int)Mathf.Pow(10, size-n-1);
			}

			if( 0 < numAry[n] && ! isStart )
			{
				isStart = true;
				start = size-n;
			}

			UnityEngine.UI.Image area = Number[n].GetComponentInChildren<UnityEngine.UI.Image>();
			if( ! area )
			{
				return;
			}

			// Leading zeros get Base[0] and zero alpha unless isZeroOnFrontAvailable is set, while
			// the last slot is always shown, so 0 still appears as one digit.
			if( ! isStart && size-1 != n )
			{
				if( ! isZeroOnFrontAvailable )
				{
					area.color = new Color(area.color.r, area.color.g, area.color.b, 0);
				}
				area.overrideSprite = Base[0];
			}
			else
			{
				area.color = new Color(area.color.r, area.color.g, area.color.b, 1);
				area.overrideSprite = Base[numAry[n]];
			}
		}
	}
}
