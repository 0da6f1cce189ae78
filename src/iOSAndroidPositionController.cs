/*
 * When isAndroid is set, Start moves this UI element's anchored position to pos.
 */
using UnityEngine;

public class iOSAndroidPositionController : MonoBehaviour {

	public bool isAndroid;
	public bool isiOS;

	public Vector3 pos;

	void Start () 
	{
		if( isAndroid )
		{
			Adjust();
		}
	}

	public void Adjust()
	{
		this.gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
	}
}
