/*
 * Plays sound effect 0 through the master object's SoundManager whenever the Button on this object
 * is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSE : MonoBehaviour {
	private	Button						btn;

	// Use this for initialization
	void Start () {
		SoundManager		mng = Immortal<MasterManager>.GetInstance().gameObject.GetComponent<SoundManager>();
		btn = this.gameObject.GetComponent<Button>();
		btn.onClick.AddListener(() =>
			 {
			 	Debug.Log("Clicked.");
			 	mng.StartSE(0);
			 });
	}
}
