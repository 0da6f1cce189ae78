/*
 * Plays frame ranges from a sprite sheet cut into XSlice by YSlice cells by moving a RawImage
 * uvRect. StartAnimation parses a "first-last" entry of AnimationConst, mirrors the object
 * horizontally when isReverse is set, and shows the first frame. Update then steps one frame every
 * ChangeTimer seconds and loops back to firstFrame. An end callback, if set, runs once at the end
 * of a pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class TALLENOR_UVAnimation : MonoBehaviour {

	public	int							XSlice		= 1;

	public	int							YSlice		= 1;

	public	float						ChangeTimer	= 0;

	public	bool						isRawImage	= false;


	public	string[]					AnimationConst;			//0("1-10") アニメーションの最初と最後を指定して順に再生します

	public	bool[]						isReverse;

	private int							FullCount	= 0;

	public	int							defaultAnimationID = 0;
	
	private bool						startAnimate = false;
	
	public	int							currentFrame	= 0;
	
	private int							firstFrame	= 0;
	
	private int							endFrame	= 0;
	
	private float						Timer		= 0;

	/// UV 接続情報
	public float X, Y, W, H;

	public	OnEndAnimationCallBack		onEndAnimationCallBack = null;

	public	delegate	void			OnEndAnimationCallBack();

	// Use this for initialization
	void Start () {
		FullCount = XSlice * YSlice;
		if ( isRawImage == true ){
			W = 1.0f / XSlice;
			H = 1.0f / YSlice;
			X = 0;
			Y = -H*(YSlice-1);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if ( startAnimate == false ) {
			return;
		}
		
		Timer -= Time.deltaTime;
		if ( Timer <= 0 ) {
			currentFrame ++;
			if( currentFrame > endFrame ) {
				// The callback is cleared after one call. Timer is not reset, so the next Update
				// goes straight back to firstFrame and looping continues.
				if ( onEndAnimationCallBack != null ) {
					onEndAnimationCallBack();
					onEndAnimationCallBack = null;
					return;
				}else {
					currentFrame = firstFrame;
				}
			}
			Timer = ChangeTimer;
			ShowFrame(currentFrame);
		}
	}
	
	public	void	ShowFrame ( int frm ) {
		currentFrame = frm;
		
		
		if ( isRawImage == true ){
			// Frames count left to right from the top row. With XSlice 4 and YSlice 2, W is 0.25
			// and H is 0.5, and frame 5 is row 1, column 1, giving X = 0.25 and Y = (2 - 2) * 0.5
			// = 0.
			int				gyoukazu = frm/XSlice;
			int				retuKazu = frm - gyoukazu*XSlice;
			X = W * retuKazu;
			Y = (YSlice - (gyoukazu+1))*H;
			RawImage rim = this.gameObject.GetComponent<RawImage>();
			rim.uvRect = new Rect(X, Y, W, H);
			return;
		}
	}
	
	public	void	StartAnimation ( int id ) {
		startAnimate = true;
		string[] slice = AnimationConst[id].Split('-');
		firstFrame = int.Parse(slice[0]);
		endFrame = int.Parse(slice[1]);
		if ( isReverse[id] == true ) {
			this.GetComponent<RectTransform>().localScale = new Vector3( -1 , 1 , 1 );
		}else{
			this.GetComponent<RectTransform>().localScale = new Vector3( 1 , 1 , 1 );
		}
		ShowFrame(firstFrame);
	}


	public	void	SetOnEndAnimationCallBack ( OnEndAnimationCallBack	callback ) {
		onEndAnimationCallBack = callback;
	}

}
