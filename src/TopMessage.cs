/*
 * Sets the text shown by the label referenced in the text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopMessage : MonoBehaviour {
	public	Text	text;

	public	void	SetText( string txt ){
		text.text = txt;
	}

}
