// Stand-in for Prime31's Google Play billing plugin (GoogleIAB, and GoogleIABManager's purchase events).
// No store can be had, so a purchase is unpaid: it fails through purchaseFailedEvent. Only a test's own
// call (GoogleIAB.SetPaidForTest) may mark a product as paid, which then succeeds through
// purchaseSucceededEvent.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class GoogleIAB
	{
		static readonly HashSet<string> paid = new HashSet<string>();
		/// <summary>No store to connect to: the key is not needed.</summary>
		public static void init(string publicKey) { }

		/// <summary>No store holds purchases of these products, and nothing listens for the inventory.</summary>
		public static void queryInventory(string[] skus) { }

		public static void purchaseProduct(string sku)
		{
			if (paid.Remove(sku)) GoogleIABManager.purchaseSucceededEvent?.Invoke(sku);
			else GoogleIABManager.purchaseFailedEvent?.Invoke("Purchase of " + sku + " not paid.", 1);
		}

		/// <summary>For tests only: the next purchase of this product is paid.</summary>
		public static void SetPaidForTest(string sku) { paid.Add(sku); }
	}

	public static class GoogleIABManager
	{
		/// <summary>The product id of a paid purchase.</summary>
		public static Action<string> purchaseSucceededEvent;
		/// <summary>The message and the billing response code (1: the user cancelled).</summary>
		public static Action<string, int> purchaseFailedEvent;
	}
}
