/*
 * Sells coin packs through the native billing plugin. On Start it requests the products configured
 * in NPSettings, and the plugin's request-finished event fills productCount and the localized
 * priceList. Buy checks the coin cap and that products have arrived, then turns on the Shop's
 * purchase mode and asks the plugin to buy. The transaction-finished event ends that mode, maps
 * each transaction back to its product index and credits GetCoin at that index. Handlers are
 * attached in OnEnable and detached in OnDisable, so callbacks reach only an enabled component.
 */
using UnityEngine;
using System;
using VoxelBusters.NativePlugins;
using System.Collections;
using System.Collections.Generic;

public class BillingControll : MonoBehaviour
{
	//Private
	private List<BillingProduct>		m_products;

	/// <summary>
	/// Coins credited per product, in the same order as NPSettings.Billing.Products, so GetCoin[i]
	/// is the reward for m_products[i].
	/// </summary>
	public	int[]	GetCoin;

	private	Shop	shop;

	// LifeCycle
	//--------------------------------------
	private void Start () {
		RequestProducts();
	}



	/// <summary>
	/// Stays 0 until a product request succeeds, and both Buy and isProductAble refuse to go on
	/// while it is 0 or less.
	/// </summary>
	public	int	productCount = 0;

	/// <summary>
	/// Localized prices, each stored at the index of the matching configured product.
	/// </summary>
	public	string[]	priceList;

	/// <summary>
	/// Returns true only when products have been received and the device reports some network
	/// reachability; when no products are known it also starts a new request before returning
	/// false.
	/// </summary>
	public bool isProductAble() {
		if (0 >= productCount) {
			Debug.Log("No Product Count found");
			RequestProducts();
			return false;
		}

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log("No Internet");
			return false;
		}

		return true;
	}

	public	void	RequestProducts () {
		m_products = NPSettings.Billing.Products;
		
		// check for any, before sending a request
		if (m_products.Count == 0)
		{
			GUILayout.Box("There are no billing products. Add products in NPSettings");
		}
		
		NPBinding.Billing.RequestForBillingProducts(m_products);
	}

	private void OnEnable()
	{
		if (string.IsNullOrEmpty(NPSettings.Billing.Android.PublicKey))
		{	
			Debug.Log("Alert : Add public key in NPSettings for billing on Android. Else purchase process will be aborted.");
		}

		Billing.BillingProductsRequestFinishedEvent	+= BillingProductsRequestFinishedEvent;
		Billing.TransactionFinishedEvent			+= TransactionFinishedEvent;
	}
	
	private void OnDisable()
	{
		Billing.BillingProductsRequestFinishedEvent	-= BillingProductsRequestFinishedEvent;
		Billing.TransactionFinishedEvent			-= TransactionFinishedEvent;
	}

	//Exposed Methods
	public	void	Buy ( int id , GameObject s) {
		// Purchases are refused once the stored Coin value reaches 90000, and the user gets a top
		// message instead.
		if ( 90000 <= PlayerPrefs.GetInt("Coin") ) {
			Immortal<MasterManager>.GetInstance().CallTopMessage(true , "保有Gold上限数に近づいているため\n追加購入できません。\nGoldを消費してください");
			return;
		}


		if (0 >= productCount) {
			Debug.Log("No Product Count found");
			return;
		}


		// The Shop passed in is kept so that TransactionFinishedEvent can end its shop mode when
		// the plugin reports back.
		shop = s.GetComponent<Shop>();
		shop.StartShopMode();
		Debug.Log("Requesting to buy product = " + m_products[id].Name);
		// id indexes m_products from the last RequestProducts call, so it must be below that
		// list's count.
		NPBinding.Billing.BuyProduct(m_products[id].ProductIdentifier);
	}


	private void RequestBillingProducts (List<BillingProduct> _products)
	{
		NPBinding.Billing.RequestForBillingProducts(_products);
	}

	private void RestoreCompletedTransactions ()
	{
		NPBinding.Billing.RestoreCompletedTransactions();
	}

	private void BuyProduct (string _productIdentifier)
	{
		NPBinding.Billing.BuyProduct(_productIdentifier);
	}

	private bool IsProductPurchased (string _productIdentifier)
	{
		return NPBinding.Billing.IsProductPurchased(_productIdentifier);
	}
	
	//Callback methods.
	private void BillingProductsRequestFinishedEvent(IList _regProductsList, string _error)
	{
		Debug.Log("Received Billing Products Request Event");
		
		// check for error
		if (string.IsNullOrEmpty(_error))
		{
			// Count and prices are replaced only on success; after an error the previous values
			// stay.
			productCount = _regProductsList.Count;
			priceList = new string[productCount];
			// show the length of registered products retrieved
			Debug.Log("Received products count : " + _regProductsList.Count);
			
			foreach (BillingProduct _product in _regProductsList)
			{
				int ID=0;
				// A linear search maps each returned product to its configured index. For example,
				// if the store returns B, A while the settings list A, B, B's price still lands in
				// priceList[1].
				for ( int i=0;i<m_products.Count;i++ ){
					if ( _product.ProductIdentifier == m_products[i].ProductIdentifier ){
						ID = i;
						break;
					}
				}
				priceList[ID] = _product.LocalizedPrice;
				Debug.Log(_product.ToString());
			}
		}
		else
		{
			// error message
			Debug.Log("Error = " + _error);
		}
	}
	
	private void TransactionFinishedEvent(IList _finishedTransactions)
	{
		shop.EndShopMode();
		Debug.Log("New Transaction Event Received. Transactions Received = " + _finishedTransactions.Count);
		
		foreach (BillingTransaction _transaction in _finishedTransactions)
		{
			string	 				_productIdentifier					= _transaction.ProductIdentifier;
			int						productID = 0;
			// Uses the same index lookup as the price mapping, so GetCoin[productID] is the reward
			// for this product.
			for ( int i=0 ; i<m_products.Count ; i++ ) {
				if ( _productIdentifier == m_products[i].ProductIdentifier ){
					productID = i;
					break;
				}
			}

				
			DateTime				_transactionDateUTC				= _transaction.TransactionDateUTC;
			DateTime 				_transactionDateLocal			= _transaction.TransactionDateLocal;
			string 					_transactionIdentifier			= _transaction.TransactionIdentifier;

			string					_transactionReceipt				= _transaction.TransactionReceipt;
			eBillingTransactionState _transactionState				= _transaction.TransactionState;
			eBillingTransactionVerificationState _verificationState	= _transaction.VerificationState;
			string					_error							= _transaction.Error;
			string					_rawPurchaseData				= _transaction.RawPurchaseData;

			// Coins are credited only for purchased transactions whose verification did not fail;
			// transactions in any other state are just logged.
			if (_transactionState == eBillingTransactionState.PURCHASED
			    && _verificationState != eBillingTransactionVerificationState.FAILED) {
				StorageColor colMng = Immortal<MasterChildBase>.GetInstance() as StorageColor;
				colMng.AddCoin( GetCoin[ productID ] );
				Immortal<MasterManager>.GetInstance().CallTopMessage( false , GetCoin[ productID ] + "Goldを購入しました！");
			}
			
			
			if (!string.IsNullOrEmpty(_error))
			{
				Debug.Log("Error Description = " + _error);
			}
			
			Debug.Log("Product Identifier = " + _productIdentifier);
			Debug.Log("Transaction State " + _transactionState);
			Debug.Log("Transaction Verification State " + _verificationState);
			Debug.Log("Transaction Date[UTC] = " + _transactionDateUTC);
			Debug.Log("Transaction Date[Local] = " + _transactionDateLocal);
			Debug.Log("Transaction Identifier = " + _transactionIdentifier);
			Debug.Log("Transaction Receipt = " + _transactionReceipt);
			Debug.Log("Raw Purchase Data = " + _rawPurchaseData);
		}
	}
}
