using UnityEngine;
using System.Security.Cryptography;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP store listener. Each shop item is registered as a consumable product.
/// </summary>
public class Purchaser : IStoreListener {

	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	// General product identifiers for the non-consumable and subscription products.
	public static string kProductIDNonConsumable   = "nonconsumable";
	public static string kProductIDSubscription =  "subscription";

	EventDelegate.Callback CallBack;

	public void InitializePurchasing () {
		// If we have already connected to Purchasing ...
		if (IsInitialized()) {
			return;
		}
		var builder = ConfigurationBuilder.Instance( StandardPurchasingModule.Instance() );

		var list = ShopManager.ShopData.ShopItems;
		for(int i = 0; i < list.Count; i++ )
		{
			builder.AddProduct( list[i].ID, ProductType.Consumable );
		}

		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class' instance (IStoreListener).
		UnityPurchasing.Initialize (this, builder);
	}

	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Only one callback is held, so starting a second purchase replaces the first one's callback.
	/// </summary>
	public void BuyConsumable ( string ProductID, EventDelegate.Callback callback ) {
		CallBack = callback;
		BuyProductID( ProductID );
	}
	public void BuyNonConsumable()
	{
		BuyProductID(kProductIDNonConsumable);
	}
	public void BuySubscription()
	{
		// Buy the subscription product using its the general identifier.
		BuyProductID(kProductIDSubscription);
	}
	private void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if(IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if(product != null && product.availableToPurchase)
			{
				Logger.WARN( string.Format( "Purchasing product asychronously: '{0}'", product.definition.id ) );
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Logger.WARN("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
			Logger.WARN("BuyProductID FAIL. Not initialized.");
		}
	}


	/// <summary>
	/// Restoring is supported only on Apple platforms. The result is only logged.
	/// </summary>
	public void RestorePurchases(){

		if (!IsInitialized())
		{
			Logger.WARN("RestorePurchases FAIL. Not initialized.");
			return;
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			Logger.WARN("RestorePurchases started ...");

			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

			apple.RestoreTransactions((result) => {
				Logger.WARN("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Logger.WARN("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Logger.WARN ("OnInitialized: PASS");

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;

		var products = m_StoreController.products.all;
		var list = ShopManager.ShopData.ShopItems;
		// Assumes the store returns products in the same order and count as ShopItems. Store
		// prices overwrite the stored ones.
		for( int i = 0; i < products.Length; i++ )
		{
			var m = products[i].metadata;
			Logger.WARN( string.Format( "\nTitle:{0} \nDesc:{1} \nPrice:{2}", m.localizedTitle, m.localizedDescription, m.localizedPriceString ) );
			list[i].Price = (float) m.localizedPrice;
			list[i].PriceStr = m.localizedPriceString;
		}
		ShopManager.CanUse = true;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Logger.WARN("OnInitializeFailed InitializationFailureReason:" + error);
		ShopManager.CanUse = false;
	}


	/// <summary>
	/// The callback is not cleared here. Returning Complete tells Unity IAP the purchase is
	/// finished, so it is not delivered again.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		if ( CallBack != null ) {
			CallBack();
		}
		return PurchaseProcessingResult.Complete;
	}


	/// <summary>
	/// Failures are only logged; the stored callback stays in place.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Logger.WARN (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
			product.definition.storeSpecificId, failureReason));
	}
}
