/*
 * Turns a mouse or touch drag into one of four diagonal answers for SceneRoot_Game. Update tracks
 * the press and release of button 0 and stores the start position. On release, FlickCheck receives
 * the drag vector, and any held arrow keys also send answers at that moment.
 */
using UnityEngine;

public class FlickInput : MonoBehaviour {
	public	bool isMouseDown;

	public	Vector3		startV3;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		MouseCheck();
	}

	public	void	MouseCheck () {
		// The isMouseDown flag pairs each release with an earlier press, so a release with no
		// recorded press is ignored.
		if ( isMouseDown == false && Input.GetMouseButtonDown(0) == true ){
			isMouseDown = true;
			startV3 = Input.mousePosition;
		}else if ( isMouseDown == true && Input.GetMouseButtonUp(0) == true ){
			isMouseDown = false;
			FlickCheck( Input.mousePosition - startV3 );
		}
	}

	public	void	FlickCheck( Vector3 v3 ){
		SceneRoot_Game sceneRoot = SingletonMB<SceneRootBase>.GetInstance() as SceneRoot_Game;

		if ( Input.GetKey(KeyCode.LeftArrow) ){
			sceneRoot.OnButtonPress(SceneRoot_Game.AnswerDirection.UP_LEFT);
		}
		if ( Input.GetKey(KeyCode.RightArrow) ){
			sceneRoot.OnButtonPress(SceneRoot_Game.AnswerDirection.UP_RIGHT);
		}
		if ( Input.GetKey(KeyCode.UpArrow) ){
			sceneRoot.OnButtonPress(SceneRoot_Game.AnswerDirection.DOWN_LEFT);
		}
		if ( Input.GetKey(KeyCode.DownArrow) ){
			sceneRoot.OnButtonPress(SceneRoot_Game.AnswerDirection.DOWN_RIGHT);
		}

		float absX = v3.x;
		if ( 0 > absX ){absX = -absX;}
		float absY = v3.y;
		if ( 0 > absY ){absY = -absY;}
		// Drags shorter than 100 pixels on both axes count as taps and send no flick answer. For
		// example, (80, -90) is ignored, while (80, -120) gives DOWN_RIGHT.
		if ( 100 > absX && 100 > absY ){
			return;
		}
		// A y of exactly 0 counts as up, and an x of exactly 0 counts as right.
		if ( 0 > v3.y ) {
			Debug.Log("DOWN");
			if ( 0 > v3.x ) {
				Debug.Log("LEFT");
				sceneRoot.OnButtonPress(SceneRoot_Game.AnswerDirection.DOWN_LEFT);
			}else {
				Debug.Log("RIGHT");
				sceneRoot.OnButtonPress(SceneRoot_Game.AnswerDirection.DOWN_RIGHT);
			}
		}else {
			Debug.Log("UP");
			if ( 0 > v3.x ) {
				Debug.Log("LEFT");
				sceneRoot.OnButtonPress(SceneRoot_Game.AnswerDirection.UP_LEFT);
			}else {
				Debug.Log("RIGHT");
				sceneRoot.OnButtonPress(SceneRoot_Game.AnswerDirection.UP_RIGHT);
			}
		}
	}
}
