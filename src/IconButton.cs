/*
 * Holds an icon index, reports it as OnIconPressed to the scene-root object on click, and toggles
 * a lock overlay.
 */
using UnityEngine;

public class IconButton : MonoBehaviour {

	public int ID;
	public GameObject Lock;

	void Start () 
	{
	}

	void Update () 
	{
	}

	public void SetID(int id)
	{
		ID = id;
	}

	public void OnClick()
	{
		GameObject.Find(TallenorLibCore.SceneRootObjectName).SendMessage("OnIconPressed", ID);
	}

	public void SetLock(bool tf)
	{
		Lock.SetActive(tf);
	}
}
