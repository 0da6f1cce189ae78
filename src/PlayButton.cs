/*
 * Drives a rewarded video ad for one spot through AdstirVideoReward. Load registers the callbacks
 * and requests a video, OnLoad marks it ready, and Show plays it only when it is ready, muting the
 * music first. Every end callback restores the music volume and, like a failed load, requests the
 * next video, so a new ad keeps loading. Pause and resume are passed on to the plugin, with resume
 * sent on the first Update after a pause.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {
	private const string media = "YOUR_MEDIA_ID";
	private const int spot = 6;
	private AdstirVideoReward videoReward;
	
	public bool loaded = false;
	private bool was_paused = false;
	
	// Use this for initialization
	public	void	Start () {
		Load();
	}
	
	public	void	Load () {
		/* ユーザーIDを付与する場合設定してください（ＩＤは重複しないように設定をお願いします） */
		AdstirVideoReward.SetMediaUserID("Please Set Unique User Identifier");
		
		/* 初期化処理 */
		AdstirVideoReward.Init(media, new int[] {spot});
		
		/* 動画が読み込めた時の動作を記述 */
		AdstirVideoReward.OnLoad = OnLoad;
		
		/* 動画が読み込めなかった時の動作を記述 */
		AdstirVideoReward.OnFailToLoad = OnFailToLoad;
		
		/* 動画を見終わって報酬を受け取れる状態になった時の動作を記述 */
		AdstirVideoReward.OnComplete = OnComplete;
		
		/* 動画を最後まで見ずにやめた時の動作を記述 */
		AdstirVideoReward.OnCancel = OnCancel;
		
		/* 終了ボタンで閉じた時の動作を記述 */
		AdstirVideoReward.OnClose = OnClose;
		
		/* 動画のリクエスト */
		AdstirVideoReward.Load(spot);
	}
	
	public	void	Show (AdstirVideoReward.AdstirVideoRewardDelegate onCompleteAction) {
		/* ロードが成功している場合のみ */
		if (loaded) {
			/* 動画再生のスタート */
			SoundManager.GetInstance().PauseBGM();
			// The caller's reward action is combined with OnComplete for this showing only; the
			// next Load sets plain OnComplete again.
			AdstirVideoReward.OnComplete = onCompleteAction + OnComplete;
			AdstirVideoReward.Show (spot);
		}
	}
	
	public void OnLoad (int spot) {
		Debug.Log("Loaded.");
		loaded = true;
	}

	public void OnFailToLoad (int spot) {
		Debug.Log("Failed to load.");
		loaded = false;
		Load();
	}

	public void OnComplete (int spot) {
		SoundManager.GetInstance().RestartBGM();
		Debug.Log("Rewarded");
		loaded = false;
		Load();
	}
	
	public void OnCancel (int spot) {
		SoundManager.GetInstance().RestartBGM();
		Debug.Log("Canceld.");
		loaded = false;
		Load();
	}

	public void OnClose (int spot) {
		SoundManager.GetInstance().RestartBGM();
		Debug.Log("Closed.");
		Load();
	}
	
	/* ポーズ動作を記述 */
	public void OnApplicationPause () {
		Debug.Log("AndroidPause.");
		was_paused = true;
		AdstirVideoReward.AndroidPause();
	}

	/* ポーズから戻った時の動作を記述 */
	public void Update () {
		// Resume is sent from Update, which runs again only once the app is back in the
		// foreground.
		if (was_paused) {
			Debug.Log("AndroidResume.");
			was_paused = false;
			AdstirVideoReward.AndroidResume();
		}
	}
}
