// Stand-in for store billing (Unity IAP on Google Play): products, prices, purchases and receipts; the player cancels unless a test pays.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Billing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	// What the store holds for an owned product (non-consumables and subscriptions).
	public class Receipt
	{
		public string productId;
		public DateTime expireDate;
		public bool isFreeTrial;
		public TimeSpan freeTrialPeriod;
		public bool cancelled;
		public bool expired { get { return expireDate <= DateTime.Now; } }
	}

	public static class BillingService
	{
		// Set only by tests: the next purchase is paid. Otherwise every purchase is cancelled.
		public static bool PayNext;
		public static readonly Dictionary<string, ProductType> products = new Dictionary<string, ProductType>();
		public static readonly List<Receipt> receipts = new List<Receipt>();

		public static bool initialized { get; private set; }

		// The store forgets what was bought (the product list stays).
		public static void Reset()
		{
			PayNext = false;
			receipts.Clear();
		}

		public static void Initialize(IDictionary<string, ProductType> catalog, Action<bool> onInitialized)
		{
			foreach (var item in catalog)
				products[item.Key] = item.Value;
			initialized = true;
			if (onInitialized != null) onInitialized(true);
		}

		public static decimal Price(string productId) { return 0.99m; }

		public static string CurrencyCode(string productId) { return "USD"; }

		public static string PriceString(string productId)
		{
			return "$" + Price(productId).ToString("0.00", CultureInfo.InvariantCulture);
		}

		// onResult(productId, paid) is answered at once: paid only if a test set PayNext.
		public static void Purchase(string productId, Action<string, bool> onResult)
		{
			bool paid = initialized && products.ContainsKey(productId) && PayNext;
			PayNext = false;
			if (paid && products[productId] != ProductType.Consumable)
			{
				receipts.RemoveAll(r => r.productId == productId);
				receipts.Add(new Receipt { productId = productId, expireDate = DateTime.Now.AddDays(30) });
			}
			if (onResult != null) onResult(productId, paid);
		}

		public static List<Receipt> Restore()
		{
			return new List<Receipt>(receipts);
		}
	}
}
