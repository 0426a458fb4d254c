// Stand-in for the store's billing: there is no store here, so every purchase answers unpaid.
public static class Billing
{
	public static bool paid;
	public static string lastProduct;

	public static void Purchase(string productId,System.Action<bool> onResult)
	{
		lastProduct=productId;
		onResult(paid);
	}
}
