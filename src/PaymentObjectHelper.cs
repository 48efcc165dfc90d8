/*
 * Saves one purchase record to two backends: a Parse object of class SelfPaymentRecord and a
 * BaasBox record in the GA_SelfPaymentRecord collection. The caller fills a PaymentObjectInfo, and
 * CreateRemotePaymentObjectBaasBox copies its eleven fields under the Columns names into both. The
 * two saves are started independently; neither waits for or depends on the other.
 */
using UnityEngine;
using System.Collections.Generic;
using Parse;

public class PaymentObjectHelper
{
  /// <summary>
  /// Every field is a string, including quantity, amount and creation time, so any number or date
  /// formatting is done by the caller. Because this is a struct, the method receives a copy.
  /// </summary>
  public struct PaymentObjectInfo
  {
    public string fb_id { get; set; }
    public string fb_name { get; set; }
    public string fb_country { get; set; }
    public string local_user_id { get; set; }
    public string platform { get; set; }
    public string item_type { get; set; }
    public string item_product { get; set; }
    public string item_quantity { get; set; }
    public string trans_currency { get; set; }
    public string trans_amount { get; set; }
    public string trans_time_created { get; set; }
  }

  public static string T_Payment = "GA_SelfPaymentRecord";

  public static class Columns
  {
    public static string fb_id = "fb_id";
    public static string fb_name = "fb_name";
    public static string fb_country = "fb_country";
    public static string local_user_id = "local_user_id";
    public static string platform = "platform";
    public static string item_type = "item_type";
    public static string item_product = "item_product";
    public static string item_quantity = "item_quantity";
    public static string trans_currency = "trans_currency";
    public static string trans_amount = "trans_amount";
    public static string trans_time_created = "trans_time_created";
  }

  public static void CreateRemotePaymentObjectBaasBox(PaymentObjectInfo paymentObjectInfo)
  {
    // The Parse object uses the class name SelfPaymentRecord, while BaasBox uses T_Payment, so the
    // two stores differ in name but share the Columns keys.
    var po = new DataObject("SelfPaymentRecord");
    po[Columns.fb_id] = paymentObjectInfo.fb_id;
    po[Columns.fb_name] = paymentObjectInfo.fb_name;
    po[Columns.fb_country] = paymentObjectInfo.fb_country;
    po[Columns.local_user_id] = paymentObjectInfo.local_user_id;
    po[Columns.platform] = paymentObjectInfo.platform;
    po[Columns.item_type] = paymentObjectInfo.item_type;
    po[Columns.item_quantity] = paymentObjectInfo.item_quantity;
    po[Columns.item_product] = paymentObjectInfo.item_product;
    po[Columns.trans_amount] = paymentObjectInfo.trans_amount;
    po[Columns.trans_currency] = paymentObjectInfo.trans_currency;
    po[Columns.trans_time_created] = paymentObjectInfo.trans_time_created;

    //save to parse.com
    ParseHelper.SaveParseObjectAsync(po).ContinueWith(t =>
    {
      // Only success is logged. A faulted or canceled save produces no message.
      if (!t.IsCanceled && !t.IsFaulted && t.IsCompleted)
      {
        Debug.Log("Create a new SelfPaymentRecord in Parse.com successfully!");
      }
    });

    //save to baasbox
    var dictionary = new Dictionary<string, object>();
    dictionary.Add(Columns.fb_id, paymentObjectInfo.fb_id);
    dictionary.Add(Columns.fb_name, paymentObjectInfo.fb_name);
    dictionary.Add(Columns.fb_country, paymentObjectInfo.fb_country);
    dictionary.Add(Columns.local_user_id, paymentObjectInfo.local_user_id);
    dictionary.Add(Columns.platform, paymentObjectInfo.platform);
    dictionary.Add(Columns.item_type, paymentObjectInfo.item_type);
    dictionary.Add(Columns.item_quantity, paymentObjectInfo.item_quantity);
    dictionary.Add(Columns.item_product, paymentObjectInfo.item_product);
    dictionary.Add(Columns.trans_amount, paymentObjectInfo.trans_amount);
    dictionary.Add(Columns.trans_currency, paymentObjectInfo.trans_currency);
    dictionary.Add(Columns.trans_time_created, paymentObjectInfo.trans_time_created);

    // No callback is given, so a BaasBox failure goes unreported here, whatever happened to the
    // Parse save.
    BaasBoxRestHelper.Instance.CreateRecord(T_Payment, dictionary);
  }
}
