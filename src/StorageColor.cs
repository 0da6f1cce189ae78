/*
 * Holds shared play state and the coin balance, which Awake reads from PlayerPrefs. AddCoin and
 * UseCoin keep the field and the saved Coin value in step, and they push the balance to a Youhave
 * object when one exists.
 */
using UnityEngine;

public class StorageColor : StorageManager
{
	public string userid;
	public string token;
	
	public int coin;
	
	public int beforeScore;
	public int currentScore;
	public int gameMode;
	
	public int interstitial;
	public int review;
	public int currentCharacter = 1;
	
	public bool isResultMode;
	
	public int friendID;
	public int enemyID;
	
	public bool isFirstPlayDone;
	public bool is3TimesMode;
	
	public bool isInterStitialShow;
	public bool isInterStitialGacha;
	
	
	
	void Awake()
	{
		coin = PlayerPrefs.GetInt("Coin");
	}
	public void SetCoin(){
		GameObject go = GameObject.Find("Youhave");
		if(go)go.SendMessage("SetCoin",coin);
	}
	public void AddCoin(int c){
		coin += c;
		PlayerPrefs.SetInt("Coin",coin);
		SetCoin();
	}
	public bool UseCoin(int c){
		if(coin < c){
			return false;
		}
		coin -= c;
		PlayerPrefs.SetInt("Coin",coin);
		SetCoin();
		return true;
	}
}
