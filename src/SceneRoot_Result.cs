/*
 * Runs the result screen: Awake counts the visit toward a review prompt or an interstitial, shows
 * the mode's best score and the current score, and starts the coin display at storage.beforeScore.
 * Update then shows a pending interstitial once and steps that display toward the saved coin total
 * every 0.1 s. Review and tweet actions grant coins or a heart through MasterManager. A review
 * reward feeds the same count-up by raising actualCoin.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using VoxelBusters.NativePlugins;
using GoogleMobileAds.Api;

public class SceneRoot_Result : SceneRootBase
{
	public NumberDisplay coinText;
	public NumberDisplay maxScoreText;
	public NumberDisplay currentScoreText;
	
	/// <summary>
	/// Cached in Awake; Update and CountUp depend on it being set there.
	/// </summary>
	private StorageColor storage;
	
	/// <summary>
	/// Target of the count-up: the saved coin total, raised again by RestartCountUp.
	/// </summary>
	private int actualCoin;
	
	public GameObject CoinEffect;
	
	private bool isTimeAttack;
	
	private bool isButtonPressed;
	
	/// <summary>
	/// Time left until the next count-up step; starting at 0 means the first step happens on the
	/// first frame.
	/// </summary>
	private float timer = 0.0f;
	
	public GameObject Pop_Review;
	public GameObject Pop_Tweet;
	
	public Texture2D textureTweet;
	
	public string AndroidKey = "72313";
	public string iOSKey = "72312";

    protected override void SetupOnEvents()
	{
		onBeginOfScene += delegate {
			Debug.Log("OnScenebegin");
		};
	}

	# region MonoBehaviour APIs
	void Awake()
	{
		onBeginOfScene += delegate {
			Debug.Log("result scene begin");
			
			DelayInit();
		};
		
		GameObject.Find("BackPanel").BroadcastMessage("ForceOutImmediate");
		storage = (StorageColor)Immortal<MasterChildBase>.GetInstance();
		
		int currentMode = storage.gameMode;
		
		//確認
		storage.review++;
		// Every fifth result visit (review 5, 10, 15) opens the review popup unless Review is
		// stored as 1; those visits do not advance the interstitial counter.
		if(storage.review % 5 == 0 && PlayerPrefs.GetInt("Review") != 1)
		{
			PopReview();
		}else{
			//確認
			storage.interstitial++;
			// At 2 the interstitial is registered here; Update then resets the counter to 0 and
			// shows it, so it appears on every second counted visit.
			if(2 <= storage.interstitial){
				Immortal<MasterManager>.GetInstance().gameObject.SendMessage("RegisterInterstitial");
			}
		}

		actualCoin = PlayerPrefs.GetInt("Coin");
		coinText.SetNumber(storage.beforeScore);
		
		int co = actualCoin - storage.beforeScore;
		// A gain of 20 coins or more since beforeScore turns on the coin effect.
		if(20 <= co){
			CoinEffect.SetActive(true);
		}
		
		if(currentMode == 1){
			isTimeAttack = true;
		}
		
		int maxScore = 0;
		// Time attack is gameMode 1; any other mode reads the endless best.
		if(isTimeAttack){
			maxScore = PlayerPrefs.GetInt("TimeAttack_MaxScore");
		}else{
			maxScore = PlayerPrefs.GetInt("Endless_MaxScore");
		}
		maxScoreText.SetNumber(maxScore);
		
		currentScoreText.SetNumber(storage.currentScore);
		
	}
	
	public void DelayInit()
	{
		StartCoroutine(_DelayInit());
	}
	
	public IEnumerator _DelayInit()
	{
		
		SoundManager.GetInstance().StartBGM((int)StorageColor.BGM.home);
		yield return new WaitForSeconds(0.1f);
		GameObject.Find("BackPanel").BroadcastMessage("ForceIn");
	}
	# endregion

	public void OnHome()
	{
		Immortal<MasterManager>.GetInstance().ChangeScene("home");
	}

	/// <summary>
	/// A retry costs a heart and keeps the previous gameMode; after a success the latch blocks
	/// further presses.
	/// </summary>
	public void OnRetry()
	{
		if(isButtonPressed){
			return;
		}
		if(Immortal<MasterManager>.GetInstance().UseHeart()){
			isButtonPressed = true;
			Immortal<MasterManager>.GetInstance().ChangeScene("main");
		}else{
			Immortal<MasterManager>.GetInstance().CallTopMessage(true,"ハートがありません！");
		}
	}
	public void OnCharacter()
	{
		Immortal<MasterManager>.GetInstance().ChangeScene("character");
	}
	
	public void Update(){
		if(2 <= storage.interstitial){
			storage.interstitial = 0;
			Immortal<MasterManager>.GetInstance().gameObject.SendMessage("ShowInterstitial");
		}
		
		CountUp();
	}
	
	/// <summary>
	/// Every 0.1 s the shown value rises by 12 while more than 20 remain, then by 1, with a sound
	/// each step; a gap of 30 goes to 18 and then counts down one at a time. It writes into
	/// storage.beforeScore, so the shown total persists in StorageColor.
	/// </summary>
	private void CountUp(){
		timer -= Time.deltaTime;
		if(0 > timer){
			timer = 0.1f;
			int diff = actualCoin - storage.beforeScore;
			if(0 < diff){
				
				SoundManager.GetInstance().StartSE(6);
				
				if(20 < diff){
					storage.beforeScore += 12;
				}else{
					storage.beforeScore += 1;
				}
				coinText.SetNumber(storage.beforeScore);
			}
		}
	}
	public void PopReview(){
		Pop_Review.SendMessage("ForceIn");
	}
	public void Review(){
		string url = "https://play.google.com/store/apps/details?id=com.evderen.fliq";
		Application.OpenURL(url);
		Pop_Review.SendMessage("ForceOut");
		RestartCountUp(500);
		PlayerPrefs.SetInt("Review",1);
		Immortal<MasterManager>.GetInstance().CallTopMessage(false,"レビューありがとうございます！\n500コイン獲得しました！");
	}
	
	/// <summary>
	/// Re-reading Coin after AddCoin raises the count-up target, so the reward is animated up from
	/// the value already shown.
	/// </summary>
	public void RestartCountUp(int getcoin){
		Immortal<MasterManager>.GetInstance().AddCoin(getcoin);
		actualCoin = PlayerPrefs.GetInt("Coin");
	}
	
	public void PopTweet(){
		Pop_Tweet.SendMessage("ForceIn");
	}

	public void Tweet(){
		VoxelBusters.NativePlugins.Demo.TwitterControll tc = Immortal<MasterManager>.GetInstance().gameObject.GetComponent<VoxelBusters.NativePlugins.Demo.TwitterControll>();
		tc.AutomaticSendMessageAndPicture ("快感！色当てクイズゲーム【FliQ！】\n連続正解で最高点を目指そう！\nhttp://www.evderen.com/app/fliq/\n#fliq #色当て #クイズ #ゲーム",textureTweet,TweetSuccess);
	}
	/// <summary>
	/// Grants one heart unless hearts are already at 5.
	/// </summary>
	public void TweetSuccess(){
		Debug.Log ("Tweet Success");
		if(5 <= PlayerPrefs.GetInt("Heart")){
			Immortal<MasterManager>.GetInstance().CallTopMessage(false,"投稿ありがとうございます！\nすでにハートは満タンです！");
		}else{
			Immortal<MasterManager>.GetInstance().AddHeart();
			Immortal<MasterManager>.GetInstance().CallTopMessage(false,"投稿ありがとうございます！\nハートが1つ回復しました！");
		}
	}
	
	public void PlayVideo(){
		if(Application.internetReachability == NetworkReachability.NotReachable){
			Immortal<MasterManager>.GetInstance().CallTopMessage(false,"「広告」を表示できません。\nネットワークの接続状況を確認し、\n再度お試しください。");
			return;
		}
		
		
	}
}
