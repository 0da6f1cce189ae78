/*
 * Drives the home screen: Awake hides the back panel at once, shows coins and best score from
 * PlayerPrefs, and either switches to a result view or may show a pending interstitial. When the
 * scene begins, a short coroutine spawns the selected character and slides the back panel in.
 * Update runs every frame and re-syncs the heart icons, the gacha button pair and the video button
 * from PlayerPrefs and MasterManager. Handlers share the StorageColor instance from
 * Immortal<MasterChildBase> for coins, game mode and result data. The isButtonPressed latch stops
 * a second scene change once a play button has started one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using GoogleMobileAds.Api;

public class SceneRoot_Home : SceneRootBase
{
	public NumberDisplay coinText;
	public Text bestText;
	
	/// <summary>
	/// One icon per heart slot; ShowHeart enables the first Heart-count entries and disables the
	/// rest.
	/// </summary>
	public GameObject[] HeartIcon;
	
	/// <summary>
	/// Set once a play handler commits to a scene change and never cleared here, so later play
	/// presses in this scene instance are ignored.
	/// </summary>
	private bool isButtonPressed;
	
	/// <summary>
	/// Prefabs indexed by the id given to Load3D; the spawned copy goes under Mother, and
	/// currentModel holds it so the next load can destroy it.
	/// </summary>
	public GameObject[] model;
	public GameObject Mother;
	public GameObject currentModel;
	
	public NumberDisplay HeartTime;
	public Text gachaText;
	
	public GameObject GachaBtn;
	public GameObject GachaOffBtn;
	
	public GameObject Pop_Option;
	public GameObject Pop_Heart;
	public GameObject Pop_Help;
	public GameObject Pop_Shop;
	public RectTransform CENTER;
	
	public GameObject MainPanel;
	public GameObject ResultPanel;
	public Text currentScoreText;
	
	public Sprite[] SNSEnemys;
	public Sprite[] SNSFriends;
	public Image SNSEnemy;
	public Image SNSFriend;
	public Image SNSBG;
	public Sprite[] SNSBGs;
	
	public GameObject Pop_3Times;
	
	/// <summary>
	/// Starts false for each scene instance and is set by Tweet, which allows one score tweet while
	/// this home scene lives.
	/// </summary>
	public bool TweetDone;
	
	public Texture2D textureTweet;
	
	public GameObject ReviewButton;
	public GameObject VideoButton;
	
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
			Debug.Log("home scene begin");
			
			DelayInit();
		};
		// DontRequireReceiver lets children without a ForceOutImmediate method ignore the
		// broadcast without an error.
		GameObject.Find("BackPanel").BroadcastMessage("ForceOutImmediate",SendMessageOptions.DontRequireReceiver);
		
		SetCoin();
		
		// A missing best key reads as 0, so the text shows 0 before any game.
		bestText.text = string.Empty + PlayerPrefs.GetInt("best");
		
		SetResult();
	}
	
	public void SetCoin(){
		coinText.SetNumber(PlayerPrefs.GetInt("Coin"));
	}
	public void DelayInit()
	{
		StartCoroutine(_DelayInit());
		
		SoundManager.GetInstance().StartBGM((int)StorageColor.BGM.home);
	}
	
	public IEnumerator _DelayInit()
	{
		StorageColor sc = (StorageColor)Immortal<MasterChildBase>.GetInstance();
		sc.SetCoin();
		
		if(!sc.isResultMode){
			// The stored Character index starts at 0 and prefab ids start at 1, so index 0 loads
			// Friend_001; SNSFriends uses the raw index.
			CreateCharacter(PlayerPrefs.GetInt("Character") + 1);
		}
		yield return new WaitForSeconds(0.1f);
		
		GameObject.Find("BackPanel").BroadcastMessage("ForceIn",SendMessageOptions.DontRequireReceiver);
		
	}
	# endregion

	/// <summary>
	/// Time attack costs a heart: UseHeart must succeed before the latch is set and gameMode
	/// becomes 1, so a failed attempt leaves the button usable and only shows a top message.
	/// </summary>
	public void OnTimeAttack()
	{
		if(isButtonPressed){
			return;
		}
		
		if(Immortal<MasterManager>.GetInstance().UseHeart()){
			isButtonPressed = true;
			StorageColor sc = (StorageColor)Immortal<MasterChildBase>.GetInstance();
			sc.gameMode = 1;
			Immortal<MasterManager>.GetInstance().ChangeScene("main");
		}else{
			Immortal<MasterManager>.GetInstance().CallTopMessage(true,"ハートがありません！");
		}
	}
	
	/// <summary>
	/// Endless play spends no heart here and leaves gameMode as it is; both 3x-mode choices end
	/// here.
	/// </summary>
	public void OnEndless()
	{
		
		if(isButtonPressed){
			return;
		}
		
		isButtonPressed = true;
		Immortal<MasterManager>.GetInstance().ChangeScene("main");
		

	}
	
	public void OnCharacter()
	{
		Immortal<MasterManager>.GetInstance().ChangeScene("character");
	}
	
	/// <summary>
	/// Assigning transform.parent keeps the world position, so only the scale changes afterwards: a
	/// prefab at scale 0.5 ends at local scale 5 under Mother.
	/// </summary>
	public void Load3D(int id){
		if(currentModel){
			Destroy(currentModel);
		}
		currentModel = GameObject.Instantiate(model[id]);
		currentModel.transform.parent = Mother.transform;
		float rate = 10.0f;
		currentModel.transform.localScale = model[id].transform.localScale * rate;
	}
	
	/// <summary>
	/// With Heart = 3 and five icons, icons 0 to 2 show and 3 to 4 hide; a count above the array
	/// length shows all icons.
	/// </summary>
	public void ShowHeart(){
		int heartCount = PlayerPrefs.GetInt("Heart");
		for(int i = 0;i < HeartIcon.Length;i++){
			if(i < heartCount){
				HeartIcon[i].SetActive(true);
			}else{
				HeartIcon[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// These checks poll every frame, so the buttons follow saved hearts and ad-load state without
	/// any events.
	/// </summary>
	public void Update()
	{
		GachaCheck();
		ShowHeart();
		VideoCheck();

	}
	/// <summary>
	/// One heart or more shows the gacha button; at zero the disabled twin shows instead, with
	/// MasterManager's time left refreshed each frame.
	/// </summary>
	private void GachaCheck(){
		if(1 <= PlayerPrefs.GetInt("Heart")){
			GachaBtn.SetActive(true);
			GachaOffBtn.SetActive(false);
		}else{
			GachaBtn.SetActive(false);
			GachaOffBtn.SetActive(true);
			gachaText.text = Immortal<MasterManager>.GetInstance().GetTimeLeft();
		}
	}
	public void PopRanking()
	{
		Immortal<MasterManager>.GetInstance().gameObject.GetComponent<RankingControll>().ShowLeaderboardUI();
	}
	
	public void PopOption(){
		Pop_Option.SendMessage("ForceIn");
	}
	/// <summary>
	/// 5 is the full heart count here: at 5 or more the refill popup stays closed and a top message
	/// shows.
	/// </summary>
	public void PopHeart(){
		if(5 <= PlayerPrefs.GetInt("Heart")){
			Immortal<MasterManager>.GetInstance().CallTopMessage(false,"すでにハートは満タンです！");
		}else{
			Pop_Heart.SendMessage("ForceIn");
		}
		
	}
	/// <summary>
	/// The popup closes first, whatever the outcome. A refill costs 100 coins and sets Heart
	/// straight to 5; the display shows the local result, so 250 coins become 150.
	/// </summary>
	public void ReviveHeart(){
		Pop_Heart.SendMessage("ForceOut");
		int coin = PlayerPrefs.GetInt("Coin");
		if(100 <= coin){
			//いったんコインをマイナス
			coin -= 100;
			((StorageColor)Immortal<MasterChildBase>.GetInstance()).UseCoin(100);
			PlayerPrefs.SetInt("Heart",5);
			
			coinText.SetNumber(coin);
			
			Immortal<MasterManager>.GetInstance().CallTopMessage(false,"ハートが全回復しました！");
		}else{
			Immortal<MasterManager>.GetInstance().CallTopMessage(true,"コインが足りません！");
		}
	}
	
	public void PopHelp(){
		Pop_Help.SendMessage("ForceIn");
	}
	/// <summary>
	/// Prices are copied in index order from BillingControll; if products are not available, the
	/// shop stays closed and a message shows instead.
	/// </summary>
	public void PopShop(){
		Shop s = Pop_Shop.GetComponent<Shop>();
		
		BillingControll bc = Immortal<MasterManager>.GetInstance().gameObject.GetComponent<BillingControll>();
		
		if(!bc.isProductAble()){
			Immortal<MasterManager>.GetInstance().CallTopMessage(false,"「課金情報」が取得できません\nネットワークの接続状況を確認し、\n再度お試しください。");
			return;
		}
		
		for(int i = 0;i < bc.priceList.Length;i++){
			s.SetPrice(i,bc.priceList[i]);
		}
		
		Pop_Shop.SendMessage("ForceIn");
	}
	
	/// <summary>
	/// The id is padded to three digits, so id 7 loads Friend_007; the copy is parented to CENTER,
	/// placed at CENTER's own localPosition and turned to face down-left.
	/// </summary>
	public void CreateCharacter(int id){
		string resourcepath = "Friend_" + string.Format ("{0:D3}", id);
		GameObject character = (GameObject)GameObject.Instantiate(Resources.Load(resourcepath));
		character.transform.SetParent(CENTER);
		character.GetComponent<RectTransform>().localPosition = CENTER.localPosition;
		character.GetComponent<Character>().SetDirection(SceneRoot_Game.AnswerDirection.DOWN_LEFT, true);
	}
	
	/// <summary>
	/// Uses the same one-heart threshold as GachaCheck; no heart is spent on this path.
	/// </summary>
	public void GotoGacha(){
		if(1 <= PlayerPrefs.GetInt("Heart")){
			Immortal<MasterManager>.GetInstance().ChangeScene("gacha");
		}else{
			Immortal<MasterManager>.GetInstance().CallTopMessage(false,"お祈り可能になるまでお待ちください");
		}
	}
	
	public void Link(){
		Application.OpenURL("http://evderen.com/");
	}

	public void SetResult(){
		StorageColor sc = (StorageColor)Immortal<MasterChildBase>.GetInstance();
		if(sc.isResultMode){
			// The flag is toggled before the test, so in result mode the interstitial alternates:
			// false becomes true and shows it, true becomes false and skips it.
			sc.isInterStitialShow = !sc.isInterStitialShow;
			
			if(sc.isInterStitialShow){
				GameObject.Find("AdstirInterstitialPlugin").GetComponent<AdstirInterstitialPlugin>().ShowAd();
			}
			
			MainPanel.SetActive(false);
			ResultPanel.SetActive(true);
			// The review button stays visible until Review stores 1 in PlayerPrefs.
			if(PlayerPrefs.GetInt("Review") != 1){
				ReviewButton.SetActive(true);
			}
			currentScoreText.text = sc.currentScore + string.Empty;
			// Random.Range with ints excludes the upper bound, so rand is 0, 1 or 2, and SNSBGs
			// needs at least three sprites.
			int rand = UnityEngine.Random.Range(0,3);
			SNSBG.sprite = SNSBGs[rand];
			SNSEnemy.sprite = SNSEnemys[sc.enemyID];
			Debug.Log (sc.currentCharacter);
			SNSFriend.sprite = SNSFriends[PlayerPrefs.GetInt("Character")];
			// Clearing the flag means the next home visit shows the main panel unless another game
			// sets result mode again.
			sc.isResultMode = false;
		}else{
			// A pending gacha interstitial is consumed here, so it shows once per flag set.
			if(sc.isInterStitialGacha){
				sc.isInterStitialGacha = false;
				
				GameObject.Find("AdstirInterstitialPlugin").GetComponent<AdstirInterstitialPlugin>().ShowAd();
			}
		}
	}
	public void Pop3Times(){
		Pop_3Times.SendMessage("ForceIn");
	}
	
	/// <summary>
	/// UseCoin(300) deducts only when the balance is enough; on success is3TimesMode is set before
	/// OnEndless, so the flag is in place when the main scene loads.
	/// </summary>
	public void OK3Times(){
		StorageColor sc = (StorageColor)Immortal<MasterChildBase>.GetInstance();
		if(sc.UseCoin(300)){
			sc.is3TimesMode = true;
			OnEndless();
		}else{
			Immortal<MasterManager>.GetInstance().CallTopMessage(false,"３倍モードには３００Ｇ必要です");
		}
	}
	public void NO3Times(){
		OnEndless();
	}
	public void Close3Times(){
		Pop_3Times.SendMessage("ForceOut");
	}
	public void ReturnTop(){
		Immortal<MasterManager>.GetInstance().ChangeScene("home");
	}
	/// <summary>
	/// TweetDone is set before sharing starts, so a cancelled share still uses up the one attempt;
	/// TweetSuccess runs only when the composer reports DONE.
	/// </summary>
	public void Tweet(){
		if(TweetDone){
			Immortal<MasterManager>.GetInstance().CallTopMessage(false,"ツイートは1ゲームにつき\n１回までできます");
			return;
		}
		
		TweetDone = true;
		
		StorageColor sc = (StorageColor)Immortal<MasterChildBase>.GetInstance();
		
		VoxelBusters.NativePlugins.Demo.TwitterControll tc = Immortal<MasterManager>.GetInstance().gameObject.GetComponent<VoxelBusters.NativePlugins.Demo.TwitterControll>();
		tc.AutomaticSendMessageAndSS ("スコア" + sc.currentScore + "を記録！－【無料ゲームアプリ】なめんな肉食系！猛獣たおし－フリックして迫り来る猛獣を倒しまくろう！#ゲーム #猛獣たおし #迫り来る猛獣　http://www.evderen.com/app/moju/",TweetSuccess);
	}
	/// <summary>
	/// AddCoin also saves the new balance to PlayerPrefs and refreshes any Youhave display.
	/// </summary>
	public void TweetSuccess(){
		Debug.Log ("Tweet Success");
		//reward
		StorageColor sc = (StorageColor)Immortal<MasterChildBase>.GetInstance();
		sc.AddCoin(100);
		Immortal<MasterManager>.GetInstance().CallTopMessage(false,"投稿ありがとうございます！\n100Gを獲得しました！");
	}
	/// <summary>
	/// Storing Review = 1 keeps the review button hidden on later result views.
	/// </summary>
	public void Review(){
		ReviewButton.SetActive(false);
		string url = "http://www.evderen.com/app/moju/";
		Application.OpenURL(url);
		PlayerPrefs.SetInt("Review",1);
		
		Immortal<MasterManager>.GetInstance().CallTopMessage(false,"レビューありがとうございます！");

	}
	/// <summary>
	/// Returns early while no MasterManager exists; otherwise the video button mirrors
	/// PlayButton.loaded every frame.
	/// </summary>
	public void VideoCheck(){
		MasterManager mm = Immortal<MasterManager>.GetInstance();
		if(!mm){
			return;
		}
		PlayButton pb = mm.gameObject.GetComponent<PlayButton>();
		if(pb.loaded){
			VideoButton.SetActive(true);
		}else{
			VideoButton.SetActive(false);
		}
	}
	
	public void ShowVideo(){
		MasterManager mm = Immortal<MasterManager>.GetInstance();
		PlayButton pb = mm.gameObject.GetComponent<PlayButton>();
		pb.Show(VideoShowDone);
	}
	/// <summary>
	/// Callback passed to PlayButton.Show; each call grants 100 coins whatever the spot value.
	/// </summary>
	public void VideoShowDone(int spot){
		StorageColor sc = (StorageColor)Immortal<MasterChildBase>.GetInstance();
		sc.AddCoin(100);
		Immortal<MasterManager>.GetInstance().CallTopMessage(false,"100Gold獲得しました！");
	}
}
