/*
 * Moves one on-screen character point by point along one of four paths held by SceneRoot_Game,
 * chosen by its direction. SetDirection starts the sprite animation and the first move. Each
 * iTween move ends in EndMove, which waits sceneRoot.waitTime in WaitMove and then moves to the
 * next point. Once currentMoveID passes 5 the game is over, unless KillCharacter has set isKilled;
 * in that case the tween stops and the character flies off-screen spinning and is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Character : MonoBehaviour {
	public	SceneRoot_Game.AnswerDirection direction;

	TALLENOR_UVAnimation anim;

	public	int			sortIndex = 0;

	/// <summary>
	/// Counts the points reached on the current path. GetMoveTarget increments it before reading,
	/// so it is 1 after the first move and the path index is currentMoveID - 1.
	/// </summary>
	public	int			currentMoveID = 0;

	RectTransform[] trans;
	// Use this for initialization
	void Start () {

	}

	public	bool	isKilled = false;

	/// <summary>
	/// When isChangeDirectionOnly is true, only the animation changes: no new move starts and the
	/// path position is kept.
	/// </summary>
	public void SetDirection( SceneRoot_Game.AnswerDirection dir , bool isChangeDirectionOnly = false ) {
		SceneRoot_Game sceneRoot = SingletonMB<SceneRootBase>.GetInstance() as SceneRoot_Game;

		direction = dir;
		anim = this.GetComponent<TALLENOR_UVAnimation>();
		anim.StartAnimation((int)dir);
		if ( !isChangeDirectionOnly ) {
			MoveTo(GetMoveTarget() , sceneRoot.moveSpeed );
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public Vector2 GetMoveTarget() {
		currentMoveID ++;
		SceneRoot_Game sceneRoot = SingletonMB<SceneRootBase>.GetInstance() as SceneRoot_Game;
		trans = new RectTransform[5];
		if ( direction == SceneRoot_Game.AnswerDirection.UP_RIGHT ) {
			// Characters on the up paths are moved to the first sibling slot, so they draw behind
			// the other UI siblings.
			this.transform.SetAsFirstSibling();
			trans = sceneRoot.TOP_RIGHT_MOVE;
		}else if ( direction == SceneRoot_Game.AnswerDirection.UP_LEFT ) {
			this.transform.SetAsFirstSibling();
			trans = sceneRoot.TOP_LEFT_MOVE;
		}else if ( direction == SceneRoot_Game.AnswerDirection.DOWN_RIGHT ) {
			trans = sceneRoot.BOTTOM_RIGHT_MOVE;
		}else if ( direction == SceneRoot_Game.AnswerDirection.DOWN_LEFT ) {
			trans = sceneRoot.BOTTOM_LEFT_MOVE;
		}
		// Reads index currentMoveID - 1. EndMove ends the game only after currentMoveID passes 5,
		// so moves reach index 5 and each path needs at least six points.
		return trans[currentMoveID-1].anchoredPosition;
	}

	/// <summary>
	/// Tweens anchoredPosition from its current value to v2 with iTween.ValueTo. The speed replaces
	/// a fixed duration, Action receives each intermediate value, and EndMove runs on completion.
	/// </summary>
	public	void	MoveTo( Vector2 v2 , float tweenSpeed = 200.0f ){
		this.gameObject.transform.localPosition = new Vector3( gameObject.transform.localPosition.x , gameObject.transform.localPosition.y , 0 );
		Vector3 from				= this.gameObject.GetComponent<RectTransform>().anchoredPosition;
		Vector3 to					= new Vector3( v2.x , v2.y , 0 );

		Hashtable hashTable = new Hashtable();
		hashTable.Add( "name",			string.Empty );
		hashTable.Add( "from",			from );
		hashTable.Add( "to",			to );
		hashTable.Add( "speed",			tweenSpeed );
		hashTable.Add( "easetype",		iTween.EaseType.easeOutExpo );
		hashTable.Add( "onupdate",		"Action" );
		hashTable.Add( "onupdatetarget",this.gameObject );
		hashTable.Add( "oncomplete",	"EndMove" );
		hashTable.Add( "oncompletetarget", this.gameObject );
		iTween.ValueTo( this.gameObject, hashTable );
	}

	public void Action( Vector3 v3 ) {
		this.gameObject.GetComponent<RectTransform>().anchoredPosition = v3;
		
	}

	public	void	EndMove () {
		// The fly-off tween of a killed character also ends here, and the early return keeps it
		// from advancing or ending the game.
		if ( isKilled ) {
			return;
		}
		if ( currentMoveID > 5 ) {
			SceneRoot_Game sceneRoot = SingletonMB<SceneRootBase>.GetInstance() as SceneRoot_Game;
			sceneRoot.GameOver();
		}else{
			StartCoroutine(WaitMove());
		}
	}
	
	public	IEnumerator WaitMove()
	{
		SceneRoot_Game sceneRoot = SingletonMB<SceneRootBase>.GetInstance() as SceneRoot_Game;
		yield return new WaitForSeconds(sceneRoot.waitTime);
		// isKilled is checked again after the wait, because KillCharacter may run during it.
		if ( !isKilled ) {
			MoveTo(GetMoveTarget() ,sceneRoot.moveSpeed );
		}
	}

	public	void			EraseCharacter () {
		Destroy(this.gameObject);
	}

	public	void	KillCharacter () {
		SceneRoot_Game sceneRoot = SingletonMB<SceneRootBase>.GetInstance() as SceneRoot_Game;
		
		isKilled = true;
		// The running tween is stopped first, so its EndMove does not fire for the old path.
		StopMove();
		
		GameObject kill = Instantiate(Resources.Load("KillEffect")) as GameObject;
		kill.transform.SetParent(GameObject.Find("BackPanel").transform);
		kill.GetComponent<RectTransform>().anchoredPosition = this.gameObject.GetComponent<RectTransform>().anchoredPosition;
		// The kill effect and the character itself are both removed after one second.
		Destroy(kill,1.0f);

		if ( direction == SceneRoot_Game.AnswerDirection.UP_RIGHT ) {
			MoveTo( sceneRoot.TOP_RIGHT_END.anchoredPosition , 1000 );
		}if ( direction == SceneRoot_Game.AnswerDirection.UP_LEFT ) {
			MoveTo( sceneRoot.TOP_LEFT_END.anchoredPosition , 1000 );
		}if ( direction == SceneRoot_Game.AnswerDirection.DOWN_RIGHT ) {
			MoveTo( sceneRoot.BOTTOM_RIGHT_END.anchoredPosition , 1000 );
		}if ( direction == SceneRoot_Game.AnswerDirection.DOWN_LEFT ) {
			MoveTo( sceneRoot.BOTTOM_LEFT_END.anchoredPosition , 1000 );
		}
		Tool_ModelRotator rotater = gameObject.AddComponent<Tool_ModelRotator>();
		rotater.AutoRotate		= true;
		rotater.Speedz			= 600.0f;
		Destroy(this.gameObject,1.0f);
	}

	public	void	StopMove()
	{
		iTween.Stop(this.gameObject);
	}
}
