using UnityEngine;
using System;

/// <summary>
/// Helper to handle iap payment
/// </summary>
public class PayHelper
{
    /// <summary>
    /// Holds the callback from the most recent Pay call. Each call overwrites it, so only the
    /// latest caller is told the result, and an earlier caller whose purchase is still pending is
    /// never called back.
    /// </summary>
    static Action<int> mOnPaied; // pay result if we did payment through payhelper

    /// <summary>
    /// Public flag that this class never reads itself. Other code sets and reads it to mark whether
    /// the current purchase is made on behalf of a friend.
    /// </summary>
    public static bool IsPayForFriend = false;

    /// <summary>
    /// Set the pay result (namely bought coins).
    /// </summary>
    public static void SetPayResult(int boughtCredits)
    {
        // Logs only whether anything was bought, not the amount. A result of zero or less is
        // logged as false.
        Logger.Log("Pay result: " + (boughtCredits > 0));

        // A result can arrive when no Pay call has stored a callback. In that case it is only
        // logged.
        if (mOnPaied != null)
        {
            // The callback is not cleared after it runs. A second result with no new Pay call in
            // between reaches the same callback again.
            mOnPaied(boughtCredits);
        }
    }

    /// <summary>
    /// Soomla's completed market purchase: credits the pack's chips, which also reports them to the
    /// stored callback.
    /// </summary>
    public static void OnMarketPurchase(Soomla.Store.PurchasableVirtualItem item, string payload, System.Collections.Generic.Dictionary<string, string> extra)
    {
        GamePlayer.Instance.BuyCoinToAccount(((Soomla.Store.VirtualCurrencyPack)item).CurrencyAmount);
    }

    /// <summary>
    /// Soomla's cancelled purchase: reported as not paid.
    /// </summary>
    public static void OnMarketPurchaseCancelled(Soomla.Store.PurchasableVirtualItem item)
    {
        SetPayResult(-1);
    }

    /// <summary>
    /// Starts a purchase for a PaymentType value. On the web player the purchase goes through the
    /// Facebook handler. Everywhere else it goes through the Soomla store. The result comes back
    /// later through SetPayResult, not as a return value.
    /// </summary>
    public static void Pay(int productItem, Action<int> onPaied)
    {
        // The callback is stored before the -1 check. So even a call that buys nothing replaces
        // the callback from any earlier call.
        mOnPaied = onPaied;

        // -1 is the value that means no offer was chosen. Nothing is bought and no result is
        // reported.
        if (productItem == -1)
        {
            Logger.LogWarning("Nothing to pay.");
            return;
        }

        // On the web player the offer goes to the Facebook handler as is, so the mapping to store
        // item ids below is skipped.
        if (Global.IsWebPlayer)
        {
            FacebookIAPHandler.Instance.OnBuyCoins(FacebookIAPHandler.Instance.GetFacebookIAPProduct(productItem));
        }
        else
        {
            // Stays empty for any PaymentType not listed below. An empty id skips the store
            // lookup, so the call does nothing and reports no result.
            string PaymentProductID = string.Empty;

            // Each PaymentType maps to an item id, not a market product id. For example,
            // PAY_POP_5000 maps to "coin_5000", the item id of FIVE_THOUSAND_PACK in
            // CyretecIAPAssets. These strings must stay in step with the item ids defined there.
            if (productItem == (int)PaymentType.PAY_POP_5000)
            {
                PaymentProductID = "coin_5000";
            }
            else if (productItem == (int)PaymentType.PAY_POP_10000)
            {
                PaymentProductID = "coin_10000";
            }
            else if (productItem == (int)PaymentType.PAY_POP_20000)
            {
                PaymentProductID = "coin_20000";
            }
            else if (productItem == (int)PaymentType.PAY_POP_40000)
            {
                PaymentProductID = "coin_40000";
            }
            else if (productItem == (int)PaymentType.PAY_POP_60000)
            {
                PaymentProductID = "coin_60000";
            }
            else if (productItem == (int)PaymentType.PAY_POP_100000)
            {
                PaymentProductID = "coin_100000";
            }
            else if (productItem == (int)PaymentType.PAY_STRIKE_499)
            {
                PaymentProductID = "STRIKE_499";
            }
            else if (productItem == (int)PaymentType.PAY_STRIKE_2999)
            {
                PaymentProductID = "STRIKE_2999";
            }
            else if (productItem == (int)PaymentType.PAY_STRIKE_4999)
            {
                PaymentProductID = "STRIKE_4999";
            }
            else if (productItem == (int)PaymentType.PAY_STRIKE_6999)
            {
                PaymentProductID = "STRIKE_6999";
            }
            else if (productItem == (int)PaymentType.PAY_STRIKE_9999)
            {
                PaymentProductID = "STRIKE_9999";
            }
            else if (productItem == (int)PaymentType.PAY_EPISODE_3999)
            {
                PaymentProductID = "EPISODE_3999";
            }
            else if (productItem == (int)PaymentType.PAY_EPISODE_4999)
            {
                PaymentProductID = "EPISODE_4999";
            }
            else if (productItem == (int)PaymentType.PAY_EPISODE_5999)
            {
                PaymentProductID = "EPISODE_5999";
            }
            else if (productItem == (int)PaymentType.PAY_EPISODE_7999)
            {
                PaymentProductID = "EPISODE_7999";
            }
            else if (productItem == (int)PaymentType.PAY_EPISODE_9999)
            {
                PaymentProductID = "EPISODE_9999";
            }

            // Only the currency packs the store was set up with are searched. If the id matches
            // none of them, nothing is bought and no result is reported.
            if (!string.IsNullOrEmpty(PaymentProductID))
            {
                foreach (Soomla.Store.VirtualCurrencyPack pack in Soomla.Store.StoreInfo.CurrencyPacks)
                {
                    if (pack.ItemId == PaymentProductID)
                    {
                        // Hands the purchase to Soomla by item id. This call does not wait for the
                        // purchase to finish.
                        Soomla.Store.StoreInventory.BuyItem(pack.ItemId);
                        // Item ids are expected to be unique, so the first match is enough.
                        break;
                    }
                }
            }
        }
    }
}
