// Stand-in for Prime31's Google Play billing plugin (GoogleIAB): only what the game calls. No store can be
// had, so nothing is paid: a purchase buys nothing. (The plugin answers through GoogleIABManager's events,
// which the game does not subscribe to, so nothing is answered.)
namespace Prime31
{
	public static class GoogleIAB
	{
		/// <summary>No store to connect to: the key is not needed.</summary>
		public static void init(string publicKey) { }

		/// <summary>No store holds purchases of these products, and nothing listens for the inventory.</summary>
		public static void queryInventory(string[] skus) { }

		/// <summary>Unpaid: nothing is bought.</summary>
		public static void purchaseProduct(string sku) { }
	}
}
