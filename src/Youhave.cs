/*
 * Writes a coin count supplied by the caller into coinText; it does nothing on its own each frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class Youhave : MonoBehaviour {
	public	Text		coinText;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public	void	SetCoin(int coin){
		coinText.text = "" + coin;
	}
}
