using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using GameAnalyticsSDK;
using System;


/// <summary>
/// Unity IAP listener for five non-consumable Google Play products.
/// </summary>
[Serializable]
public class Purchaser : MonoBehaviour, IStoreListener
{
	//in-app_purchase
	public const string ONE_PRODUCT_ID = "miss_1";
	public const string TWO_PRODUCT_ID = "miss_2";
	public const string THREE_PRODUCT_ID = "miss_3";
	public const string FOUR_PRODUCT_ID = "miss_4";
	public const string FIVE_PRODUCT_ID = "miss_5";


	// Unity IAP objects 
	private static IStoreController m_StoreController; 
	/// <summary>
	/// Static, so the store connection survives scene reloads and is shared by every instance.
	/// StartInitialize skips set-up once it is set.
	/// </summary>
	private static IExtensionProvider m_StoreExtensionProvider;

	[SerializeField] public bool isrestore;
	private bool isbuy;

	static string kProductIDNonConsumable = "nonconsumable";	

	// The store answers asynchronously, so set-up starts here, before the first buy or restore.
	void Start ()
	{
		StartInitialize();
	}

	private void StartInitialize() 
	{ 
		if (m_StoreController == null) { 
			Debug.Log ("Start");
			// Begin to configure our connection to Purchasing 
			InitializePurchasing(); 
		}
	}


	public void InitializePurchasing() 
	{
		Debug.Log ("InitializePurchasing");
		// Stops a second Initialize once both store references exist.
		if (IsInitialized ()) { 
			return; 
		}
	
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		// The first argument is the generic ID that PressBuy and ProcessPurchase use. The constant
		// is the Google Play ID, so callers pass "miss1", not "miss_1".
		builder.AddProduct("miss1",ProductType.NonConsumable, new IDs(){{ONE_PRODUCT_ID, GooglePlay.Name}});
		builder.AddProduct("miss2",ProductType.NonConsumable, new IDs(){{TWO_PRODUCT_ID, GooglePlay.Name}});
		builder.AddProduct("miss3",ProductType.NonConsumable, new IDs(){{THREE_PRODUCT_ID, GooglePlay.Name}});
		builder.AddProduct("miss4",ProductType.NonConsumable, new IDs(){{FOUR_PRODUCT_ID, GooglePlay.Name}});
		builder.AddProduct("miss5",ProductType.NonConsumable, new IDs(){{FIVE_PRODUCT_ID, GooglePlay.Name}});

		UnityPurchasing.Initialize (this, builder);
	}


	private bool IsInitialized() 
	{
		Debug.Log ("IsInitialized");
		// Both references are set together in OnInitialized.
		return m_StoreController != null && m_StoreExtensionProvider != null; 
	} 

	public void BuyNonConsumable()
	{
		BuyProductID(kProductIDNonConsumable);
	}

	public void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		try
		{
			Debug.Log ("BuyProductID");
			if (IsInitialized())
			{ 
				Debug.Log ("IsInitialized");
				// ... look up the Product reference with the general product identifier and the Purchasing 
				// system's products collection.
				Product product = m_StoreController.products.WithID(productId);

				// If the look up found a product for this device's store and that product is ready to be sold ... 
				if (product != null && product.availableToPurchase)
				{
					Debug.Log ("product != null");

					Debug.Log (string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
					// asynchronously.
					m_StoreController.InitiatePurchase(product); 
				}
				// Otherwise ...
				else
				{
					// ... report the product look-up failure situation  
					Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			// Otherwise ...
			else
			{
				// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
				// retrying initiailization.
				Debug.Log ("BuyProductID FAIL. Not initialized.");
			}
		}
		catch (Exception e)
		{
			Debug.Log ("BuyProductID: FAIL. Exception during purchase. " + e);
		}
	}


	//
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) 
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller; 
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions; 
	}


	public void OnInitializeFailed(InitializationFailureReason error) 
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}


	/// <summary>
	/// Logs the store-specific ID, unlike the generic ID logged on success.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) 
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}

	/// <summary>
	/// Matches the generic IDs given to AddProduct. GameAnalytics amounts are in cents, so 99
	/// records 0.99 USD.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) 
	{


	
		Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
		Debug.Log("Receipt: " + e.purchasedProduct.receipt);
		if (e.purchasedProduct.definition.id == "miss1") {

			Immortality.buyproduct="1";

			MyAnalytics.MainAnalytics("miss1_purchased",string.Empty);
			GameAnalytics.NewBusinessEvent ("USD", 99, "miss1", ONE_PRODUCT_ID, "shop");

		}


		if (e.purchasedProduct.definition.id == "miss2") {

			Immortality.buyproduct1="2";

			MyAnalytics.MainAnalytics("miss2_purchased",string.Empty);
			GameAnalytics.NewBusinessEvent ("USD", 199, "miss2", TWO_PRODUCT_ID, "shop");

		}

		if (e.purchasedProduct.definition.id == "miss3") {

			Immortality.buyproduct2="3";

			MyAnalytics.MainAnalytics("miss3_purchased",string.Empty);
			GameAnalytics.NewBusinessEvent ("USD", 299, "miss3", THREE_PRODUCT_ID, "shop");

		}

		if (e.purchasedProduct.definition.id == "miss4") {
			
			Immortality.buyproduct3="4";

			MyAnalytics.MainAnalytics("miss4_purchased",string.Empty);
			GameAnalytics.NewBusinessEvent ("USD", 399, "miss4", FOUR_PRODUCT_ID, "shop");

		}

		if (e.purchasedProduct.definition.id == "miss5") {
			
			Immortality.buyproduct4="5";

			MyAnalytics.MainAnalytics("miss5_purchased",string.Empty);
			GameAnalytics.NewBusinessEvent ("USD", 499, "miss5", FIVE_PRODUCT_ID, "shop");

		}
		// Complete tells Unity IAP the transaction is finished and will not be delivered again, so
		// the grants above must happen first.
		return PurchaseProcessingResult.Complete; 
	}

	public void RestorePurchases() 
	{ 
		// Only needed for Apple. 
		StartInitialize();
		isrestore = true;
		// Set-up answers asynchronously, so a first call cannot pass this check. A later call
		// succeeds once OnInitialized has run.
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;

		}
		// Restored non-consumables arrive through ProcessPurchase. The callback only reports that
		// the restore finished.
		if (Application.platform == RuntimePlatform.IPhonePlayer  || Application.platform == RuntimePlatform.OSXPlayer) 
		{ 

			Debug.Log("RestorePurchases started ..."); 
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> (); 
			apple.RestoreTransactions((result) => { 
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore."); 
			}); 
		} else
	
		{ 
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		} 
		
	} 
	public void  PressBuy(string prodid){

		Debug.Log ("press"+prodid);
		StartInitialize();
		// The analytics event is the product ID followed by "pressed", such as "miss1pressed".
		MyAnalytics.MainAnalytics(prodid+"pressed",string.Empty);
		BuyProductID(prodid);
	}
}
