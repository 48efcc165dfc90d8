// Stand-in for Soomla Store's SoomlaStore, StoreInfo, StoreInventory and StoreEvents, with billing that answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.CurrencyPacks = storeAssets.GetCurrencyPacks().ToList();
        }
    }

    public static class StoreInfo
    {
        public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
    }

    public static class StoreEvents
    {
        /// <summary>
        /// A paid market purchase: the item, the payload and the market's extra data.
        /// </summary>
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };

        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
    }

    public static class StoreInventory
    {
        /// <summary>
        /// Hands the item to billing; unpaid, it raises OnMarketPurchaseCancelled.
        /// </summary>
        public static void BuyItem(string itemId)
        {
            PurchasableVirtualItem item = StoreInfo.CurrencyPacks.FirstOrDefault(i => i.ItemId == itemId);
            if (item == null)
            {
                Console.WriteLine("[Soomla] no store item " + itemId);
                return;
            }
            if (Billing.TakePayment(item))
                StoreEvents.OnMarketPurchase(item, string.Empty, new Dictionary<string, string>());
            else
                StoreEvents.OnMarketPurchaseCancelled(item);
        }
    }

    /// <summary>
    /// The market's billing: no purchase is paid, except the one after a test calls PayNextPurchase.
    /// </summary>
    public static class Billing
    {
        private static bool mPayNext;

        /// <summary>
        /// For tests only: the next purchase is paid.
        /// </summary>
        public static void PayNextPurchase()
        {
            mPayNext = true;
        }

        internal static bool TakePayment(PurchasableVirtualItem item)
        {
            bool paid = mPayNext;
            mPayNext = false;
            Console.WriteLine("[Soomla] purchase of " + item.ItemId + (paid ? " paid" : " not paid"));
            return paid;
        }
    }
}
