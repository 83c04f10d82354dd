// Stand-in for the Reign plug-in's in-app purchase API (Reign.InAppPurchaseManager): a store that knows the registered products and their prices and answers every purchase as not paid.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Reign
{
	public enum InAppPurchaseTypes { NonConsumable, Consumable }
	public enum InAppPurchaseAPIs { None, Store, BlackBerryWorld, AppleStore, GooglePlay, Amazon, Samsung }

	public delegate void InAppPurchaseCreatedCallbackMethod(bool succeeded);
	public delegate void InAppPurchaseBuyCallbackMethod(string inAppID, string receipt, bool succeeded);
	public delegate void InAppPurchaseRestoreCallbackMethod(string inAppID, bool succeeded);
	public delegate void InAppPurchaseGetProductInfoCallbackMethod(InAppPurchaseInfo[] priceInfos, bool succeeded);

	public class InAppPurchaseID
	{
		public string ID;
		public decimal Price;
		public string CurrencySymbol;
		public InAppPurchaseTypes Type;

		public InAppPurchaseID(string id, decimal price, string currencySymbol, InAppPurchaseTypes type)
		{
			ID = id; Price = price; CurrencySymbol = currencySymbol; Type = type;
		}
	}

	public class InAppPurchaseInfo
	{
		public string ID;
		public string FormattedPrice;
	}

	public class InAppPurchaseDesc
	{
		public bool Testing;
		public InAppPurchaseID[] Editor_InAppIDs;
		public InAppPurchaseAPIs WinRT_InAppPurchaseAPI, WP8_InAppPurchaseAPI, BB10_InAppPurchaseAPI, iOS_InAppPurchaseAPI, Android_InAppPurchaseAPI;
		public InAppPurchaseID[] WinRT_MicrosoftStore_InAppIDs, WP8_MicrosoftStore_InAppIDs, BB10_BlackBerryWorld_InAppIDs, iOS_AppleStore_InAppIDs;
		public InAppPurchaseID[] Android_GooglePlay_InAppIDs, Android_Amazon_InAppIDs, Android_Samsung_InAppIDs;
		public string iOS_AppleStore_SharedSecretKey, Android_GooglePlay_Base64Key, Android_Samsung_ItemGroupID;
	}

	public static class InAppPurchaseManager
	{
		// Test-only switch: while true the store answers Buy as paid. Set by nothing in the game or the example.
		public static bool TestAnswerPaid;

		public static InAppPurchaseAPI MainInAppAPI { get; private set; }

		public static void Init(InAppPurchaseDesc desc, InAppPurchaseCreatedCallbackMethod createdCallback)
		{
			// The game runs as its Android build: the ids of the chosen Android store.
			InAppPurchaseID[] ids;
			if (desc.Android_InAppPurchaseAPI == InAppPurchaseAPIs.Amazon) ids = desc.Android_Amazon_InAppIDs;
			else if (desc.Android_InAppPurchaseAPI == InAppPurchaseAPIs.Samsung) ids = desc.Android_Samsung_InAppIDs;
			else ids = desc.Android_GooglePlay_InAppIDs;
			MainInAppAPI = new InAppPurchaseAPI(ids ?? desc.Editor_InAppIDs ?? new InAppPurchaseID[0]);
			if (createdCallback != null) createdCallback(true);
		}
	}

	public class InAppPurchaseAPI
	{
		readonly InAppPurchaseID[] ids;
		readonly HashSet<string> owned = new HashSet<string>();
		int receipts;

		public InAppPurchaseAPI(InAppPurchaseID[] ids) { this.ids = ids; }

		public int GetAppIndexForAppID(string appID)
		{
			for (int i = 0; i < ids.Length; i++)
				if (ids[i].ID == appID) return i;
			return -1;
		}

		public void GetProductInfo(InAppPurchaseGetProductInfoCallbackMethod callback)
		{
			InAppPurchaseInfo[] infos = new InAppPurchaseInfo[ids.Length];
			for (int i = 0; i < ids.Length; i++)
			{
				// A product registered without a price (0) has no store price to report.
				string price = ids[i].Price > 0 ? (ids[i].CurrencySymbol ?? "") + ids[i].Price.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty;
				infos[i] = new InAppPurchaseInfo { ID = ids[i].ID, FormattedPrice = price };
			}
			callback(infos, true);
		}

		public void Buy(string inAppID, InAppPurchaseBuyCallbackMethod callback)
		{
			int i = GetAppIndexForAppID(inAppID);
			bool paid = i >= 0 && (InAppPurchaseManager.TestAnswerPaid || owned.Contains(inAppID));
			if (paid && ids[i].Type == InAppPurchaseTypes.NonConsumable) owned.Add(inAppID);
			callback(inAppID, paid ? "receipt-" + inAppID + "-" + (++receipts) : null, paid);
		}

		// Reports each registered non-consumable as owned or not; only a paid Buy makes one owned.
		public void Restore(InAppPurchaseRestoreCallbackMethod callback)
		{
			bool any = false;
			foreach (InAppPurchaseID id in ids)
			{
				if (id.Type != InAppPurchaseTypes.NonConsumable) continue;
				any = true;
				callback(id.ID, owned.Contains(id.ID));
			}
			if (!any) callback(string.Empty, false);
		}

		// Purchases interrupted before their callback: this store completes every Buy at once, so there are none.
		public void AwardInterruptedPurchases(InAppPurchaseRestoreCallbackMethod callback)
		{
		}
	}
}
