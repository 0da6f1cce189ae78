/*
 * Hides its own game object a set delay after SetDisable is called, and ignores repeat calls until
 * that delay has run out.
 */
using UnityEngine;
using System.Collections;

public class AutoDisable : MonoBehaviour {
	public	bool						isActive = false;

	public	float						timer = 0.2f;

	public	void	SetDisable () {
		if ( !isActive ){
			isActive = true;
			StartCoroutine(DisableTimer());
		}
	}

	IEnumerator DisableTimer () {
		yield return new WaitForSeconds(timer);
		isActive = false;
		this.gameObject.SetActive(false);
	}
}
