// Stand-in for the VoxelBusters native plug-in's billing and Twitter. Billing answers a product
// request with the products of the settings, and every purchase finishes unpaid; only a test's own
// call to PayForTest finishes one as bought. Twitter signs in and its composer answers DONE at once,
// posting nothing: nothing leaves this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public static class NPBinding
	{
		public static readonly Billing Billing = new Billing();
		public static readonly Twitter Twitter = new Twitter();
	}

	public static class NPSettings
	{
		public static readonly BillingSettings Billing = new BillingSettings();
	}

	public class BillingSettings
	{
		public List<BillingProduct> Products = new List<BillingProduct>();
		public AndroidSettings Android = new AndroidSettings();

		public class AndroidSettings
		{
			public string PublicKey = "";
		}
	}

	public class BillingProduct
	{
		public string Name;
		public string ProductIdentifier;
		public string LocalizedPrice;
		public override string ToString() { return Name + " [" + ProductIdentifier + "] " + LocalizedPrice; }
	}

	public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED, REFUNDED }
	public enum eBillingTransactionVerificationState { NOT_CHECKED, SUCCESS, FAILED }

	public class BillingTransaction
	{
		public string ProductIdentifier;
		public DateTime TransactionDateUTC;
		public DateTime TransactionDateLocal;
		public string TransactionIdentifier;
		public string TransactionReceipt;
		public eBillingTransactionState TransactionState;
		public eBillingTransactionVerificationState VerificationState;
		public string Error;
		public string RawPurchaseData;
	}

	public class Billing
	{
		public static event Action<IList, string> BillingProductsRequestFinishedEvent;
		public static event Action<IList> TransactionFinishedEvent;

		public void RequestForBillingProducts(List<BillingProduct> products)
		{
			bool offline = Application.internetReachability == NetworkReachability.NotReachable;
			BillingProductsRequestFinishedEvent?.Invoke(offline ? new List<BillingProduct>() : products.ToList(), offline ? "No network" : null);
		}

		public void BuyProduct(string productIdentifier) { Finish(productIdentifier, false); }

		/// <summary>For tests only: the store finishes a purchase of the product as paid.</summary>
		public void PayForTest(string productIdentifier) { Finish(productIdentifier, true); }

		void Finish(string productIdentifier, bool paid)
		{
			TransactionFinishedEvent?.Invoke(new List<BillingTransaction> { new BillingTransaction {
				ProductIdentifier = productIdentifier,
				TransactionDateUTC = DateTime.UtcNow,
				TransactionDateLocal = DateTime.Now,
				TransactionState = paid ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED,
				VerificationState = paid ? eBillingTransactionVerificationState.SUCCESS : eBillingTransactionVerificationState.NOT_CHECKED,
				Error = paid ? null : "Not paid (billing stand-in)" } });
		}

		/// <summary>
		/// Restoring raises the finished event at once with an empty list, so no earlier purchase
		/// ever comes back, unlike the real plug-in, which returns the store account's past
		/// transactions.
		/// </summary>
		public void RestoreCompletedTransactions() { TransactionFinishedEvent?.Invoke(new List<BillingTransaction>()); }
		/// <summary>
		/// Always false in this stub, even after PayForTest, whereas the real plug-in reports a
		/// product that the store records as bought.
		/// </summary>
		public bool IsProductPurchased(string productIdentifier) { return false; }
	}

	public class TwitterSession { }
	public enum eTwitterComposerResult { CANCELLED, DONE }

	public class Twitter
	{
		bool loggedIn;

		public void Initialise() { }
		public void Login(Action<TwitterSession, string> onFinish)
		{
			loggedIn = true;
			onFinish(new TwitterSession(), null);
		}
		public bool IsLoggedIn() { return loggedIn; }
		public void ShowTweetComposerWithMessage(string message, Action<eTwitterComposerResult> onDismiss) { Compose(message, onDismiss); }
		public void ShowTweetComposerWithImage(string message, Texture2D image, Action<eTwitterComposerResult> onDismiss) { Compose(message + " [image]", onDismiss); }
		public void ShowTweetComposerWithScreenshot(string message, Action<eTwitterComposerResult> onDismiss) { Compose(message + " [screenshot]", onDismiss); }

		void Compose(string message, Action<eTwitterComposerResult> onDismiss)
		{
			Debug.Log("Tweet composer (stand-in, nothing posted): " + message);
			onDismiss(eTwitterComposerResult.DONE);
		}
	}
}
