/*
 * Drives the billing service. InitUnityPurchase registers every product id with its type and
 * initializes billing, and only a successful init marks the manager ready. A paid result from
 * DoIapPurchase is reported through calleePurchaseSuccess and, for subscriptions, triggers a
 * refresh. UpdateSubscription rebuilds the subscription list from restored receipts and passes it
 * to calleeSubscriptionUpdate; it runs after init, on resume, after a subscription purchase and on
 * Restore.
 */
using System;
using System.Collections.Generic;
using Billing;
using ThirdSdk;
using UnityEngine;

namespace ThirdInnerSdk
{
	public class PurchaseManager
	{
		private static readonly PurchaseManager _inst = new PurchaseManager();
		private Dictionary<string, ProductType> _dictProduct = new Dictionary<string, ProductType>();
		private bool _hasInitComplete = false;

		/// <summary>
		/// 购买成功(商品id), 只在商店确认付款后
		/// </summary>
		public Action<string> calleePurchaseSuccess;

		/// <summary>
		/// 商店里的订阅信息(含已过期)
		/// </summary>
		public Action<List<PurchaseSubscriptData>> calleeSubscriptionUpdate;

		public PurchaseManager () {
			
		}
		
		public static PurchaseManager inst
		{
			get
			{
				return _inst;
			}
		}

		public void Init()
		{
		}

		public void OnActive()
		{
			if (_hasInitComplete)
				UpdateSubscription();
		}

		public void InitUnityPurchase(List<string> lstConsumableProduct, List<string> lstNonConsumableProduct,
			List<string> lstSubscriptionProduct)
		{
			AddProducts(lstConsumableProduct, ProductType.Consumable);
			AddProducts(lstNonConsumableProduct, ProductType.NonConsumable);
			AddProducts(lstSubscriptionProduct, ProductType.Subscription);
			BillingService.Initialize(_dictProduct, OnInitialized);
		}

		private void AddProducts(List<string> lstProduct, ProductType type)
		{
			if (lstProduct == null)
				return;
			// An id listed twice keeps the type of the list added last; subscriptions are added
			// last.
			foreach (var id in lstProduct)
				_dictProduct[id] = type;
		}

		private void OnInitialized(bool success)
		{
			// A failed init leaves the manager not ready, so purchases, restores and price queries
			// are refused.
			_hasInitComplete = success;
			if (success)
				UpdateSubscription();
		}

		public void DoIapPurchase(string productId)
		{
			// Unregistered ids never reach the billing service.
			if (!_hasInitComplete || !_dictProduct.ContainsKey(productId))
			{
				Debug.Log("PurchaseManager not ready for " + productId);
				return;
			}
			BillingService.Purchase(productId, OnPurchaseResult);
		}

		private void OnPurchaseResult(string productId, bool paid)
		{
			if (!paid)
			{
				Debug.Log("PurchaseManager purchase not paid: " + productId);
				return;
			}
			if (calleePurchaseSuccess != null)
				calleePurchaseSuccess(productId);
			if (_dictProduct[productId] == ProductType.Subscription)
				UpdateSubscription();
		}

		public void Restore()
		{
			if (_hasInitComplete)
				UpdateSubscription();
		}

		private void UpdateSubscription()
		{
			List<PurchaseSubscriptData> lstInfo = new List<PurchaseSubscriptData>();
			ProductType type;
			foreach (var receipt in BillingService.Restore())
			{
				// Receipts for consumables, non-consumables or unregistered ids are skipped;
				// expired subscriptions are kept.
				if (!_dictProduct.TryGetValue(receipt.productId, out type) || type != ProductType.Subscription)
					continue;
				lstInfo.Add(new PurchaseSubscriptData(receipt.productId, receipt.expired, receipt.expireDate,
					receipt.isFreeTrial, receipt.freeTrialPeriod, receipt.cancelled));
			}
			// The list is sent even when empty, so receivers also learn that no subscription
			// exists.
			if (calleeSubscriptionUpdate != null)
				calleeSubscriptionUpdate(lstInfo);
		}

		public string GetIapPrice(string productId)
		{
			// Before a successful init the price is an empty string and the price info is null.
			return _hasInitComplete ? BillingService.PriceString(productId) : string.Empty;
		}

		public PurchasePriceInfo GetIapPriceInfo(string productId)
		{
			if (!_hasInitComplete)
				return null;
			return new PurchasePriceInfo(BillingService.Price(productId), BillingService.CurrencyCode(productId),
				BillingService.PriceString(productId));
		}
	}
}
