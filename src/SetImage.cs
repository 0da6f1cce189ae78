/*
 * Forwards a sprite to the target image and an id to its IconButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetImage : MonoBehaviour
{
	public Image target;
	public IconButton btn;
	
	public void SetImageData(Sprite img){
		target.sprite = img;
	}
	public void SetID(int id){
		btn.SetID(id);
	}
}
