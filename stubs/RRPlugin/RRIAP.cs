// Stand-in for the RR plug-in's store, RRIAP. It answers unpaid: a purchase ends in
// OnProductPurchasedFailEvent and a restore in OnProductRestoreFailedEvent, unless a test has
// marked the product paid with MarkProductPaid; then OnProductPurchasedEvent fires with the
// product's key (a restore fires it for each paid product, then OnProductRestoredEvent(true)).
// Answers come at once, within the call. Every product shows the same price.
using System;
using System.Collections.Generic;

namespace RRPlugin
{
	public enum ePurchaseSuccessReason
	{
		eSuccessReasonNormal,
		eSuccessReasonRestore
	}

	public class RRIAP
	{
		public static event Action<string, int, ePurchaseSuccessReason> OnProductPurchasedEvent;
		public static event Action OnProductPurchasedFailEvent;
		public static event Action OnProductPurchasedCancelEvent;
		public static event Action<bool> OnProductRestoredEvent;
		public static event Action OnProductRestoreFailedEvent;

		private const string c_price = "$0.99";

		private static List<string> s_paidProducts = new List<string>();

		private bool m_initialized;
		private bool m_hasProductList;

		// For tests: marks the product with this key paid (or unpaid again) at the store.
		public static void MarkProductPaid(string aProductKey, bool aPaid = true)
		{
			s_paidProducts.Remove(aProductKey);
			if (aPaid)
				s_paidProducts.Add(aProductKey);
		}

		public void Initialize()
		{
			m_initialized = true;
			m_hasProductList = true;
		}

		public bool HasInitialized()
		{
			return m_initialized;
		}

		public bool HasProductList
		{
			get { return m_hasProductList; }
		}

		public void SendProductListRequest()
		{
			m_hasProductList = true;
		}

		public string GetFormattedPrice(string aProductKey)
		{
			return string.IsNullOrEmpty(aProductKey) ? string.Empty : c_price;
		}

		public void PurchaseProduct(string aProductKey, int aQuantity)
		{
			if (s_paidProducts.Contains(aProductKey))
			{
				if (OnProductPurchasedEvent != null)
					OnProductPurchasedEvent(aProductKey, aQuantity, ePurchaseSuccessReason.eSuccessReasonNormal);
			}
			else if (OnProductPurchasedFailEvent != null)
			{
				OnProductPurchasedFailEvent();
			}
		}

		public void RestoreIAP()
		{
			if (s_paidProducts.Count == 0)
			{
				if (OnProductRestoreFailedEvent != null)
					OnProductRestoreFailedEvent();
				return;
			}
			foreach (string key in s_paidProducts.ToArray())
				if (OnProductPurchasedEvent != null)
					OnProductPurchasedEvent(key, 1, ePurchaseSuccessReason.eSuccessReasonRestore);
			if (OnProductRestoredEvent != null)
				OnProductRestoredEvent(true);
		}
	}
}
