/*
 * Runs the options panel for sound effects, music and vibration. Each toggle flips its PlayerPrefs
 * key (isSEoff, isBGMoff or isVibrationoff) between 0 and 1. ResetButtons then redraws every
 * button sprite from the stored values. SoundManager reads the same keys before it plays anything,
 * so a change takes effect on its next call. The music toggle also starts or stops the home BGM at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;


public class OptionPop : MonoBehaviour {
	public	Image				SE;
	public	Image				BGM;
	public	Image				VIB;
	
	
	public	Sprite		SE_ON;
	public	Sprite		SE_OFF;
	public	Sprite		BGM_ON;
	public	Sprite		BGM_OFF;
	public	Sprite		VIB_ON;
	public	Sprite		VIB_OFF;
	public	GameObject	OnTermsPopUp;
	
	// Use this for initialization
	void Start () {
		ResetButtons();
	}

	public	void	ResetButtons(){
		if ( PlayerPrefs.GetInt("isSEoff") == 1 ) {
			SE.sprite = SE_OFF;
		}else{
			SE.sprite = SE_ON;
		}
		if ( PlayerPrefs.GetInt("isBGMoff") == 1 ) {
			BGM.sprite = BGM_OFF;
		}else{
			BGM.sprite = BGM_ON;
		}
		if ( PlayerPrefs.GetInt("isVibrationoff") == 1 ) {
			VIB.sprite = VIB_OFF;
		}else{
			VIB.sprite = VIB_ON;
		}
	}

	public	void	OnSE () {
		int		dat = 0;
		// A missing key reads as 0, so the first press turns sound effects off.
		if ( PlayerPrefs.GetInt("isSEoff") == 1 ) {
			dat = 0;
		}else{
			dat = 1;
		}
		
		PlayerPrefs.SetInt("isSEoff" , dat );
		ResetButtons();
	}
	
	public	void	OnBGM () {
		int		dat = 0;
		if ( PlayerPrefs.GetInt("isBGMoff") == 1 ) {
			dat = 0;
		}else{
			dat = 1;
		}
		PlayerPrefs.SetInt("isBGMoff" , dat );
		if ( PlayerPrefs.GetInt("isBGMoff") == 0 ) {
			SoundManager.GetInstance().StartBGM((int)StorageColor.BGM.home);
		}else{
			SoundManager.GetInstance().StopBGM();
		}
		ResetButtons();
	}
	
	public	void	OnVibration () {
		int		dat = 0;
		if ( PlayerPrefs.GetInt("isVibrationoff") == 1 ) {
			dat = 0;
		}else{
			dat = 1;
		}
		
		PlayerPrefs.SetInt("isVibrationoff" , dat );
		ResetButtons();
	}
	
	
	public	void	OnTerms() {
		OnTermsPopUp.SendMessage("ForceIn");
	}
	public	void	HideOnTerms() {
	}


	public	void	Link(){
		Application.OpenURL("http://www.developer.example/");
	}
	
}
