/*
 * Signs the local user in through Google Play Games as the Social platform and shows its
 * leaderboard screen. It also reports an int score, widened to long, to a leaderboard chosen by
 * isTimeAttack; the outcome is only logged.
 */
using UnityEngine;
 
public class RankingControll : MonoBehaviour {
	static System.Action<bool> lm;

	public void Auth()
	{
		GooglePlayGames.PlayGamesPlatform.Activate();
		Social.localUser.Authenticate(ProcessAuthentication);
	}
	public void ProcessAuthentication (bool success) {
		if (success){
			Debug.Log ("Authenticated, checking achievements");
		} else {
			Debug.Log ("Failed to authenticate");
		}
	}
	// ランキング画面表示
	public void ShowLeaderboardUI()
	{
		Social.ShowLeaderboardUI();
	}
	 
	public	void	ReportScore( bool isTimeAttack , int scr ){
		long score = scr;
		string board = string.Empty;

		
		if ( !isTimeAttack ){
			board = "YOUR_LEADERBOARD_ID";
		}else{
			board = "YOUR_LEADERBOARD_ID";
		}
		Debug.Log("スコア " + score + " を次の Leaderboard に報告します。" + board);
		Social.ReportScore(score, board, (bool success) => {
			Debug.Log(success ? "スコア報告は成功しました" : "スコア報告は失敗しました");
		});
	}
}
