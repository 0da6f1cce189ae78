/*
 * Alternates targetImage between sprite1 and sprite2 each time the summed frame time exceeds
 * switchTime; the first switch shows sprite1.
 */
using UnityEngine;
using UnityEngine.UI;


public class SpriteSwicher : MonoBehaviour {
	public	Image	targetImage;
	public	float	switchTime;
	public	Sprite	sprite1;
	public	Sprite	sprite2;
	float	timer;

	bool	is1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if ( timer > switchTime ) {
			timer = 0;
			is1 = !is1;
			if ( is1 ) {
				targetImage.sprite = sprite1;
			}else {
				targetImage.sprite = sprite2;
			}
		}
	}
}
