/*
 * Runs the shop screen. It shows the stored coin count every frame and forwards its three buy
 * buttons to BillingControll on the master object. It passes itself along, so billing can turn
 * HideBG on during a purchase and off when the transaction returns. The terms buttons hide the
 * NendAdBanner object while the terms popup is open and show it again afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {
	public	Text		currentCoinText;
	public	Text[]		PriceText;
	public	GameObject	HideBG;


	public	GameObject	OnTermsPopUp;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		SetCurrentCoin();
	}

	public	void	SetCurrentCoin () {
		currentCoinText.text = "" + PlayerPrefs.GetInt("Coin");
	}

	public	void	BuyProduct0 () {
		Immortal<MasterManager>.GetInstance().gameObject.GetComponent<BillingControll>().Buy(0, this.gameObject);
	}
	
	public	void	BuyProduct1 () {
		Immortal<MasterManager>.GetInstance().gameObject.GetComponent<BillingControll>().Buy(1, this.gameObject);
	}
	
	public	void	BuyProduct2 () {
		Immortal<MasterManager>.GetInstance().gameObject.GetComponent<BillingControll>().Buy(2, this.gameObject);
	}
	
	public	void	SetPrice ( int id , string price ) {
		PriceText[id].text = price;
	}

	public	void	StartShopMode(){
		HideBG.SetActive(true);
	}

	public	void	EndShopMode(){
		HideBG.SetActive(false);
	}


	public	void	OnTerms() {
		GameObject.Find("NendAdBanner").SendMessage("Hide");
		OnTermsPopUp.SendMessage("ForceIn");
	}
	public	void	HideOnTerms() {
		GameObject.Find("NendAdBanner").SendMessage("Show");
	}
}
