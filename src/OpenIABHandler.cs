/*
 * Singleton offering OnPurchaseSucceeded and OnPurchaseFailed callbacks. purchaseFailedEvent logs
 * the error message and then raises OnPurchaseFailed if anyone subscribed. PurchaseProduct only
 * writes log lines, with an extra error line when the price is zero or less.
 */
using UnityEngine;

public class OpenIABHandler : MonoBehaviour {
	public System.Action OnPurchaseSucceeded;

	public System.Action OnPurchaseFailed;

	public static OpenIABHandler Instance;

	private int count;
	// Use this for initialization
	void Awake () {
		Instance = this;
	}

	void OnEnable() {

	}

	void OnDisable() {
		
	}

	void Start(){
		mapSku();
	}

	void mapSku() {
	}

	void purchaseFailedEvent(int errorCode, string errorMessage) {
		Debug.Log("purchaseFailedEvent: " + errorMessage);
		if (OnPurchaseFailed != null) {
			OnPurchaseFailed ();
		}
	}

	public void PurchaseProduct(int price){
		if (price <= 0) {
			Debug.LogError ("Price must be bigger than 0");
		}

		Debug.Log ("PurchaseProduct price: " + price);

		Debug.Log ("The price does match with no product");
	}
}
