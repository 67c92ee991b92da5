using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases. Product index 0 is no ads, 1..4 are strikers 2..5 (keys "m3".."m6"). A
/// completed purchase is handed to the Controller: NoAds for index 0, BuyTable(index + 2) for the
/// strikers.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener {
	public static string[] productIds = { "noads", "striker2", "striker3", "striker4", "striker5" };

	private IStoreController storeController;

	void Start () {
		if (storeController != null) {
			return;
		}
		ConfigurationBuilder builder = ConfigurationBuilder.Instance ();
		foreach (string id in productIds) {
			builder.AddProduct (id, ProductType.NonConsumable);
		}
		UnityPurchasing.Initialize (this, builder);
	}

	public void BuyNonConsumable(int index) {
		if (storeController == null || index < 0 || index >= productIds.Length) {
			Debug.Log ("BuyNonConsumable FAIL. No product for index " + index + " or store not initialized.");
			return;
		}
		Debug.Log ("Purchasing product: " + productIds [index]);
		foreach (Product product in storeController.products) {
			if (product.id == productIds [index] && product.availableToPurchase) {
				storeController.InitiatePurchase (product);
			}
		}
	}

	public void RestorePurchases() {
		if (storeController == null) {
			Debug.Log ("RestorePurchases FAIL. Not initialized.");
			return;
		}
		Debug.Log ("RestorePurchases started ...");
		storeController.RestoreTransactions ();
	}

	public void OnInitialized(IStoreController controller) {
		Debug.Log ("OnInitialized: PASS");
		storeController = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error) {
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		int index = System.Array.IndexOf (productIds, args.purchasedProduct.id);
		Debug.Log ("ProcessPurchase: PASS. Product: '" + args.purchasedProduct.id + "'");
		Controller controller = GameObject.Find("Controller").GetComponent<Controller>();
		if (index == 0) {
			controller.NoAds ();
		} else if (index > 0) {
			controller.BuyTable (index + 2);
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		Debug.Log ("OnPurchaseFailed: FAIL. Product: '" + product.id + "', PurchaseFailureReason: " + failureReason);
	}
}
