using UnityEngine;
using System.Collections;

public class Tool_MoveRotateAnimation : MonoBehaviour {

	public bool headForward;

	public Vector3 moveTarget;
	public iTween.EaseType easeTypeMove;
	public iTween.LoopType loopTypeMove;
	public float moveTime;

	public Vector3 rotateTarget;
	public iTween.EaseType easeTypeRotate;
	public iTween.LoopType loopTypeRotate;
	public float rotateTime;

	// Use this for initialization
	void Start () {

		Hashtable moveParam = new Hashtable();
		// The target is relative to the start position, and it is computed before any rotation is
		// applied.
		moveParam.Add( "position", transform.position + moveTarget );
		moveParam.Add( "time", moveTime );
		if( headForward )
		{
			moveParam.Add( "orienttopath", true );
		}
		moveParam.Add( "easetype", easeTypeMove );
		moveParam.Add( "looptype", loopTypeMove );
		iTween.MoveTo( this.gameObject, moveParam );

		Hashtable rotateParam = new Hashtable();
		// The end rotation is read before the pose is changed to the start angle minus rotateTarget.
		rotateParam.Add( "rotation", transform.localRotation.eulerAngles + rotateTarget );
		// Starts the object rotated back by the offset from its start angle, so it swings from the
		// start angle minus rotateTarget toward the start angle plus rotateTarget.
		gameObject.transform.localRotation = Quaternion.Euler( transform.localRotation.eulerAngles - rotateTarget );
		rotateParam.Add( "time", rotateTime );
		rotateParam.Add( "islocal", true );
		rotateParam.Add( "easetype", easeTypeRotate );
		rotateParam.Add( "looptype", loopTypeRotate );
		iTween.RotateTo( this.gameObject, rotateParam );
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
