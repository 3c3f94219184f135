// Stand-in for the Soomla store plug-in: the coin packs with their market prices; a purchase is recorded, printed and left
// unpaid (no store is reached), so nothing is ever bought.
using System.Collections.Generic;

namespace Soomla.Store
{
	public class MarketItem
	{
		public string MarketPriceAndCurrency;
	}

	public abstract class PurchaseType
	{
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;
	}

	public class PurchasableVirtualItem
	{
		public PurchaseType PurchaseType;
	}

	public static class StoreInfo
	{
		static readonly Dictionary<string, string> prices = new Dictionary<string, string> { { "packcircus", "$0.99" }, { "packhero", "$1.99" }, { "packgalaxy", "$4.99" } };

		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			return new PurchasableVirtualItem { PurchaseType = new PurchaseWithMarket { MarketItem = new MarketItem { MarketPriceAndCurrency = prices[productId] } } };
		}
	}

	public static class StoreInventory
	{
		public static readonly List<string> Requests = new List<string>();

		public static void BuyItem(string itemId)
		{
			Requests.Add(itemId);
			UnityEngine.Debug.Log("Store: " + itemId + " asked for, left unpaid");
		}
	}
}
