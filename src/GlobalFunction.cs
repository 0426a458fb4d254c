using UnityEngine.Events;

public static class GlobalFunction {

	// Coin pack products, in the order of the packs in the shop.
	static string[] productIds={"coins_small","coins_medium","coins_large"};

	public static void purchase(int productIndex,UnityEvent onBuySuccess)
	{
		Billing.Purchase(productIds[productIndex],paid=>{
			if(paid)onBuySuccess.Invoke();
		});
	}
}
