// Stand-in for OpenIAB (Android in-app billing, namespace OnePF): a store that answers every
// purchase unpaid. Only a test's own call to MakeNextPurchasePaid makes the next purchase paid.
// Its answers reach the game on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
	public enum OptionsVerifyMode { VERIFY_EVERYTHING }

	public class Options
	{
		public int checkInventoryTimeoutMs, discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class Purchase
	{
		public string Sku;
		public override string ToString() { return "Purchase(" + Sku + ")"; }
	}

	public class Inventory
	{
		internal List<Purchase> purchases = new List<Purchase>();
		public bool HasPurchase(string sku) { return GetPurchase(sku) != null; }
		public Purchase GetPurchase(string sku) { return purchases.Find(p => p.Sku == sku); }
		public override string ToString() { return "Inventory(" + purchases.Count + " purchases)"; }
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, consumePurchaseFailedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<Purchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;

		internal static void Supported() { if(billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void Queried(Inventory i) { if(queryInventorySucceededEvent != null) queryInventorySucceededEvent(i); }
		internal static void Bought(Purchase p) { if(purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
		internal static void NotBought(int code, string error) { if(purchaseFailedEvent != null) purchaseFailedEvent(code, error); }
		internal static void Consumed(Purchase p) { if(consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
		internal static void NotConsumed(string error) { if(consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
	}

	public static class OpenIAB
	{
		// What the player owns on the store; it outlives a restart of the game.
		static List<string> owned = new List<string>();
		static bool paid;

		public static void MakeNextPurchasePaid() { paid = true; }

		/// <summary>
		/// The options are ignored and billing is always reported as supported. OpenIAB itself uses
		/// them to connect to a store and can report billing as not supported.
		/// </summary>
		public static void init(Options options) { Host.Later(OpenIABEventManager.Supported); }

		public static void queryInventory(string[] skus)
		{
			Inventory inventory = new Inventory();
			foreach(string sku in skus) if(owned.Contains(sku)) inventory.purchases.Add(new Purchase { Sku = sku });
			Host.Later(() => OpenIABEventManager.Queried(inventory));
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			// No store dialog appears. An unpaid purchase fails at once with code 1.
			if(!paid) {
				Host.Later(() => OpenIABEventManager.NotBought(1, "User canceled: the purchase was not paid"));
				return;
			}
			paid = false;
			owned.Add(sku);
			Host.Later(() => OpenIABEventManager.Bought(new Purchase { Sku = sku }));
		}

		public static void consumeProduct(Purchase purchase)
		{
			if(owned.Remove(purchase.Sku)) Host.Later(() => OpenIABEventManager.Consumed(purchase));
			else Host.Later(() => OpenIABEventManager.NotConsumed("Item not owned: " + purchase.Sku));
		}
	}
}
