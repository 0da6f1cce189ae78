/*
 * At Start, destroys its own object when isDestroyOnAndroid is set, otherwise shows AndroidSprite
 * on image.
 */
using UnityEngine;
using UnityEngine.UI;

public class iOSAndroidSwitcher : MonoBehaviour {

	public bool isDestroyOnAndroid;

	public Image image;
	public Sprite AndroidSprite;
	public Sprite IOSSprite;

	void Start () 
	{
		if( isDestroyOnAndroid )
		{
			Destroy( this.gameObject );
		}
		else
		{
			image.sprite = AndroidSprite;
		}
	}
	
	void Update () {
	
	}
}
