/*
 * Sells in-app purchases through Facebook from one handler that persists across scenes. It holds a
 * fixed table of purchasable products, fetches the user's currency and each product's price
 * through Graph API calls, and once both kinds of reply are in, converts every product price into
 * the user's currency. A purchase starts when a caller picks a product with GetFacebookIAPProduct
 * and passes it to OnBuyCoins, which opens the payment dialog. PaymentCallback then grants coins
 * or an episode bonus, sends funnel events and saves a payment record. productIndex and
 * activeFacebookIAPProduct link those steps, so the calls must come in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.MiniJSON;

public class FacebookIAPHandler : MonoBehaviour
{
	// data for currency conversion
	private string userCurrency;
	/// <summary>
	/// Multiplier from USD to the user's currency: CalculateLocalPrices multiplies a USD price by
	/// it, so with 0.9 a 4.99 USD package becomes 4.491 locally. It is set to 1.0 when the currency
	/// reply fails to parse.
	/// </summary>
	private double userCurrencyUSDExchangeInverse;
	/// <summary>
	/// Set only by a parsed currency reply; it is one of the two conditions
	/// CheckIfHaveAllPaymentData waits for.
	/// </summary>
	private bool haveUserCurrency = false;
	
	// holds coin package prices
	private int numFacebookIAPProductReturned = 0;
	
	// used to ensure local prices are calculated only once
	private bool localPricesCalculated = false;
	
	// the price data of the package the user intends to buy
	FacebookIAPProduct activeFacebookIAPProduct;
	
	// currency symbol and format for currency symbol (prefix or suffix)
	private struct CurrencyData
	{
		public string symbol;
		/// <summary>
		/// True puts the symbol before the amount; entries that leave it out default to false and
		/// get the symbol as a suffix.
		/// </summary>
		public bool pre;
	}
	/// <summary>
	/// Keyed by three-letter currency codes; it stays empty until SetupCurrencyData runs.
	/// </summary>
	private Dictionary<string, CurrencyData> currencyDataTable = new Dictionary<string, CurrencyData>();
	
	/// <summary>
	/// Positions in this array matter, because paymentTypeProducts and the fallback in
	/// GetFacebookIAPProduct index it directly. It has 33 entries: nine coin packs (0–8), nine gem
	/// packs (9–17), five STRIKE (18–22), five EPISODE (23–27) and five PUPPY (28–32). Entries that
	/// omit numCoins hold 0.
	/// </summary>
	private FacebookIAPProduct[] products = 
	{
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/coin_1000.html", numCoins = Constants.CoinsForEachPay.pack_1000_099USD, objectID = "859665557457141"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/coin_2000.html", numCoins = Constants.CoinsForEachPay.pack_2000_199USD, objectID = "872244402844322"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/coin_5000.html", numCoins = Constants.CoinsForEachPay.pack_5000_499USD, objectID = "846293292103478"},
		new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/coin_10000.html", numCoins = Constants.CoinsForEachPay.pack_10000_999USD, objectID = "866827076721344"},
		new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/coin_20000.html", numCoins = Constants.CoinsForEachPay.pack_20000_1999USD, objectID = "624964120937786"},
		new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/coin_40000.html", numCoins = Constants.CoinsForEachPay.pack_40000_3999USD, objectID = "824462980977864"},
		new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/coin_50000.html", numCoins = Constants.CoinsForEachPay.pack_50000_4999USD, objectID = "856941337728609"},
		new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/coin_60000.html", numCoins = Constants.CoinsForEachPay.pack_60000_5999USD, objectID = "1014282151916105"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/coin_100000.html", numCoins = Constants.CoinsForEachPay.pack_100000_9999USD, objectID = "849846251749398"},

        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/gems_1000.html", numCoins = Constants.CoinsForEachPay.gems_1000_099USD, objectID = "994156520603618"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/gems_2000.html", numCoins = Constants.CoinsForEachPay.gems_2000_199USD, objectID = "948139235206692"},
		new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/gems_5000.html", numCoins = Constants.CoinsForEachPay.gems_5000_499USD, objectID = "1039280832749426"},
		new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/gems_10000.html", numCoins = Constants.CoinsForEachPay.gems_10000_999USD, objectID = "781717955259257"},
		new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/gems_20000.html", numCoins = Constants.CoinsForEachPay.gems_20000_1999USD, objectID = "762405287221058"},
		new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/gems_40000.html", numCoins = Constants.CoinsForEachPay.gems_40000_3999USD, objectID = "1218522444840245"},
		new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/gems_50000.html", numCoins = Constants.CoinsForEachPay.gems_50000_4999USD, objectID = "898996666835795"},
		new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/gems_60000.html", numCoins = Constants.CoinsForEachPay.gems_60000_5999USD, objectID = "794284590687941"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/gems_100000.html", numCoins = Constants.CoinsForEachPay.gems_100000_9999USD, objectID = "1139953252688580"},
        
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/STRIKE_499.html", objectID = "1020424727982259"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/STRIKE_2999.html", numCoins = Constants.CoinsForEachPay.pack_Strike_2999USD_Bonus, objectID = "817610608309014"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/STRIKE_4999.html", numCoins = Constants.CoinsForEachPay.pack_Strike_4999USD_Bonus, objectID = "983424808334766"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/STRIKE_6999.html", numCoins = Constants.CoinsForEachPay.pack_Strike_6999USD_Bonus, objectID = "818647021562265"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/STRIKE_9999.html", numCoins = Constants.CoinsForEachPay.pack_Strike_9999USD_Bonus, objectID = "843007299115556"},

        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/EPISODE_3999.html", objectID = "990072224336567"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/EPISODE_4999.html", objectID = "902446349813752"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/EPISODE_5999.html", objectID = "781630211905919"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/EPISODE_7999.html", objectID = "604425772993467"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/EPISODE_9999.html", objectID = "984683671542744"},

        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/PUPPY_499.html", objectID = "900378163336794"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/PUPPY_2999.html", objectID = "655120367926352"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/PUPPY_4999.html", objectID = "813069592105103"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/PUPPY_6999.html", objectID = "819914128098157"},
        new FacebookIAPProduct{url = "http://203.0.113.10:8090/facebook/payment/opengraph/PUPPY_9999.html", objectID = "687858441325006"}
	};

    /// <summary>
    /// Holds the PaymentType id, not a products position, from the last in-range
    /// GetFacebookIAPProduct call. It stays -1 until then, and PaymentCallback uses it to choose
    /// between the episode bonus and numCoins.
    /// </summary>
    int productIndex = -1;

    public static FacebookIAPHandler Instance;

    /// <summary>
    /// The first instance to wake claims Instance and is kept across scene loads by
    /// DontDestroyOnLoad; any later copy destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            GameObject.Destroy(transform.gameObject);
        }
    }

    // Where each PaymentType id (0..15) sits in products: coin_5000..coin_100000, STRIKE_*, EPISODE_*.
    private static readonly int[] paymentTypeProducts = { 2, 3, 4, 5, 7, 8, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27 };

    /// <summary>
    /// Maps a PaymentType id to its product: id 4 → paymentTypeProducts[4] = 5 → coin_40000, and id
    /// 11 → 23 → EPISODE_3999. An out-of-range id returns products[0] and leaves productIndex at
    /// its previous value, so a later PaymentCallback still sees the old id.
    /// </summary>
    public FacebookIAPProduct GetFacebookIAPProduct(int index)
    {
        if (0 <= index && index <= paymentTypeProducts.Length - 1)
        {
            // Remembered for PaymentCallback, which has no other record of which id was bought.
            productIndex = index;
            return products[paymentTypeProducts[index]];
        }
        else
        {
            return products[0];
        }
    }
    
    /// <summary>
    /// Assigns through the indexer, so running it again overwrites the same keys instead of
    /// throwing on duplicates.
    /// </summary>
    public void SetupCurrencyData()
    {
        currencyDataTable["USD"] = new CurrencyData{symbol = "$", pre = true};
        currencyDataTable["SGD"] = new CurrencyData{symbol = "S$", pre = true};
        currencyDataTable["RON"] = new CurrencyData{symbol = "LEU"};
        currencyDataTable["EUR"] = new CurrencyData{symbol = "€", pre = true};
        currencyDataTable["TRY"] = new CurrencyData{symbol = "₺", pre = true};
        currencyDataTable["SEK"] = new CurrencyData{symbol = "kr"};
        currencyDataTable["ZAR"] = new CurrencyData{symbol = "R", pre = true};
        currencyDataTable["BHD"] = new CurrencyData{symbol = "BD", pre = true};
        currencyDataTable["HKD"] = new CurrencyData{symbol = "HK$", pre = true};
        currencyDataTable["CHF"] = new CurrencyData{symbol = "Fr."};
        currencyDataTable["NIO"] = new CurrencyData{symbol = "C$", pre = true};
        currencyDataTable["JPY"] = new CurrencyData{symbol = "¥", pre = true};
        currencyDataTable["ISK"] = new CurrencyData{symbol = "kr;"};
        currencyDataTable["TWD"] = new CurrencyData{symbol = "NT$", pre = true};
        currencyDataTable["NZD"] = new CurrencyData{symbol = "NZ$", pre = true};
        currencyDataTable["CZK"] = new CurrencyData{symbol = "Kč;", pre = true};
        currencyDataTable["AUD"] = new CurrencyData{symbol = "A$", pre = true};
        currencyDataTable["THB"] = new CurrencyData{symbol = "฿", pre = true};
        currencyDataTable["BOB"] = new CurrencyData{symbol = "Bs", pre = true};
        currencyDataTable["BRL"] = new CurrencyData{symbol = "B$", pre = true};
        currencyDataTable["MXN"] = new CurrencyData{symbol = "Mex$", pre = true};
        currencyDataTable["ILS"] = new CurrencyData{symbol = "₪", pre = true};
        currencyDataTable["JOD"] = new CurrencyData{symbol = "JD"};
        currencyDataTable["HNL"] = new CurrencyData{symbol = "L", pre = true};
        currencyDataTable["MOP"] = new CurrencyData{symbol = "MOP$", pre = true};
        currencyDataTable["COP"] = new CurrencyData{symbol = "$", pre = true};
        currencyDataTable["UYU"] = new CurrencyData{symbol = "$U", pre = true};
        currencyDataTable["CRC"] = new CurrencyData{symbol = "₡", pre = true};
        currencyDataTable["DKK"] = new CurrencyData{symbol = "kr"};
        currencyDataTable["QAR"] = new CurrencyData{symbol = "QR"};
        currencyDataTable["PYG"] = new CurrencyData{symbol = "₲", pre = true};
        currencyDataTable["EGP"] = new CurrencyData{symbol = "E£", pre = true};
        currencyDataTable["CAD"] = new CurrencyData{symbol = "C$", pre = true};
        currencyDataTable["LVL"] = new CurrencyData{symbol = "Ls", pre = true};
        currencyDataTable["INR"] = new CurrencyData{symbol = "₹", pre = true};
        currencyDataTable["LTL"] = new CurrencyData{symbol = "Lt;"};
        currencyDataTable["KRW"] = new CurrencyData{symbol = "₩", pre = true};
        currencyDataTable["GTQ"] = new CurrencyData{symbol = "Q", pre = true};
        currencyDataTable["AED"] = new CurrencyData{symbol = "AED"};
        currencyDataTable["VEF"] = new CurrencyData{symbol = "Bs.F.", pre = true};
        currencyDataTable["SAR"] = new CurrencyData{symbol = "SR"};
        currencyDataTable["NOK"] = new CurrencyData{symbol = "kr"};
        currencyDataTable["UAH"] = new CurrencyData{symbol = "₴", pre = true};
        currencyDataTable["DOP"] = new CurrencyData{symbol = "RD$", pre = true};
        currencyDataTable["CNY"] = new CurrencyData{symbol = "¥", pre = true};
        currencyDataTable["BGN"] = new CurrencyData{symbol = "lev"};
        currencyDataTable["ARS"] = new CurrencyData{symbol = "$", pre = true};
        currencyDataTable["PLN"] = new CurrencyData{symbol = "zł"};
        currencyDataTable["GBP"] = new CurrencyData{symbol = "£", pre = true};
        currencyDataTable["PEN"] = new CurrencyData{symbol = "S/."};
        currencyDataTable["PHP"] = new CurrencyData{symbol = "PhP"};
        currencyDataTable["VND"] = new CurrencyData{symbol = "₫"};
        currencyDataTable["RUB"] = new CurrencyData{symbol = "pyб"};
		currencyDataTable["RSD"] = new CurrencyData{symbol = "RSD"};
		currencyDataTable["HUF"] = new CurrencyData{symbol = "Ft"};
		currencyDataTable["MYR"] = new CurrencyData{symbol = "RM", pre = true};
		currencyDataTable["CLP"] = new CurrencyData{symbol = "$", pre = true};
		currencyDataTable["HRK"] = new CurrencyData{symbol = "kn"};
        currencyDataTable["IDR"] = new CurrencyData{symbol = "Rp", pre = true};
    }

    public void Initialize()
    {
    }

    // API call to get current user currency
    public void GetUserCurrency()
    {
		// Requests only the currency field of the current user. Both callbacks act the same way:
		// on a parsed reply they set haveUserCurrency and try to finish the price calculation.
		// Otherwise they log and leave the flag false, so local prices stay uncomputed.
		FacebookHelper.API("/me/?fields=currency", Facebook.HttpMethod.GET, null, delegate(FBResult response) {
				// DeserializeUserCurrency writes the fields directly through out, so even a failed
				// parse resets userCurrency to empty and the rate to 1.0.
				if (string.IsNullOrEmpty(response.Error) && DeserializeUserCurrency(response.Text, out userCurrency, out userCurrencyUSDExchangeInverse)) {
					Debug.Log("Have user currency");
					haveUserCurrency = true;
					CheckIfHaveAllPaymentData();
				}
				else {
					Logger.LogError("Error retrieving user currency");
				}
			},
            delegate(FBResult response) {
				if (string.IsNullOrEmpty(response.Error) && DeserializeUserCurrency(response.Text, out userCurrency, out userCurrencyUSDExchangeInverse)) {
					Debug.Log("Have user currency");
					haveUserCurrency = true;
					CheckIfHaveAllPaymentData();
				}
				else {
					Logger.LogError("Error retrieving user currency");
				}
			});
    }

    /// <summary>
    /// i is this method's own parameter, so each delegate keeps its own index even when created
    /// inside a loop. A reply counts toward numFacebookIAPProductReturned only when it has no error
    /// and parses into products[i].
    /// </summary>
    public Facebook.FacebookDelegate MakeFacebookIAPProductDelegate(int i)
    {
        return delegate(FBResult response) {
            // ref lets the parser write into the array element itself; products holds structs, so
            // a copied element would not carry the parsed data back.
            if (string.IsNullOrEmpty(response.Error) && DeserializeFacebookIAPProduct(response.Text, ref
                    products[i]))
            {
                numFacebookIAPProductReturned++;
                CheckIfHaveAllPaymentData();
            }
        };
    }

    // API call to get coin package prices
    public void GetPackagePrices()
    {
        Debug.Log("Fetching package prices");
        // Sends one request per product without waiting, so replies can arrive in any order; each
        // one writes only its own slot.
        for (int i = 0; i < products.Length; ++i)
        {
            products[i].price = new Dictionary<string, double>(); // need to initialize price dictionary before querying Facebook
            int index = i; // the reply comes after the loop, when i is products.Length

            // The object ID is the request path, and both callbacks apply the same success check
            // to the same slot.
            FacebookHelper.API("/" + products[i].objectID + "", Facebook.HttpMethod.GET, null, MakeFacebookIAPProductDelegate(i),response => 
               {
                   if (string.IsNullOrEmpty(response.Error) && DeserializeFacebookIAPProduct(response.Text, ref products[index]))
                        {
                            numFacebookIAPProductReturned++;
                            CheckIfHaveAllPaymentData();
                   }
                   }
                   );


        }
    }

    // once we determine we have user currency and package prices, calculate the local coin package prices
    public void CheckIfHaveAllPaymentData()
    {
        // Called after every successful currency or price reply, so whichever arrives last finds
        // both conditions met. The equality needs every product reply to be counted, so one failed
        // price request keeps local prices uncomputed.
        if (haveUserCurrency && numFacebookIAPProductReturned == products.Length)
        {
            // Stops the conversion from running twice if another reply calls this after the count
            // is complete.
            if (localPricesCalculated)
            {
                Debug.LogError("local prices already calculated");
                return;
            }
            
            CalculateLocalPrices();
            localPricesCalculated = true;
        }
    }
    
    // calculate package cost in user's currency according to device exchange rate
    public void CalculateLocalPrices()
    {
        Debug.Log("CalculateLocalPrices exchange rate = " + userCurrencyUSDExchangeInverse);
        // For each product, a price in the user's own currency is used first, then the USD price
        // times the rate; failing both, the product is marked invalid and localPrice is left as it
        // was. Example: a EUR user with only USD 9.99 and a rate of 0.9 gets 8.991.
        for (int i = 0; i < products.Length; ++i)
        {
			double packagePrice;
            // price must have been created by GetPackagePrices, or this throws
            // NullReferenceException.
            if (products[i].price.TryGetValue(userCurrency, out packagePrice))
            {
                // user currency price found in the FB package data, no need to exchange
                products[i].localPrice = packagePrice;
            }
			else if (products[i].price.TryGetValue("USD", out packagePrice))
            {
                // user currency price not found in the FB package data, need to compute with exchange rate from local price to USD
                products[i].localPrice = packagePrice * userCurrencyUSDExchangeInverse;
            }
            else
            {
                // can't find package price in either the user currency or USD
                products[i].valid = false;
            }
        }
    }

    /// <summary>
    /// Reads the bonus for PaymentType ids 11–15 from a table indexed first by grade minus 1 and
    /// then by id minus 11. For grade 3 and id 13 it reads Pack_Episodes_Bonus[2][2]; any other id
    /// returns 0. The parameter shadows the productIndex field.
    /// </summary>
    private int getSkipEpisodeBonus(int productIndex)
    {
        int creditBonus = 0;

        int currentLevel = ExperienceManager.Instance.GetCurrentGrade();
        switch (productIndex)
        {
            case 11:
                creditBonus = Constants.CoinsForEachPay.Pack_Episodes_Bonus[currentLevel - 1][0];
                break;
            case 12:
                creditBonus = Constants.CoinsForEachPay.Pack_Episodes_Bonus[currentLevel - 1][1];
                break;
            case 13:
                creditBonus = Constants.CoinsForEachPay.Pack_Episodes_Bonus[currentLevel - 1][2];
                break;
            case 14:
                creditBonus = Constants.CoinsForEachPay.Pack_Episodes_Bonus[currentLevel - 1][3];
                break;
            case 15:
                creditBonus = Constants.CoinsForEachPay.Pack_Episodes_Bonus[currentLevel - 1][4];
                break;
            default:
                break;
        }

        return creditBonus;
    }

    // formats the coin package price according to currency
    private string FormatPrice(double price, CurrencyData currencyData)
    {
        // Rounds to two decimals using the current culture's separator: a prefix symbol gives
        // "$4.99" and a suffix one gives "4.99kr".
        return string.Format(currencyData.pre ? "{0}{1:0.00}" : "{1:0.00}{0}", currencyData.symbol, price);
    }

    /// <summary>
    /// Takes the payment result as a raw string and wraps it in an FBResult, so PaymentCallback
    /// handles both payment paths the same way.
    /// </summary>
    public void PaymentCallbackJS(string response)
    {
        FBResult fbResult = new FBResult(response, null);
        PaymentCallback(fbResult);
    }

    // deserializes the API request of user currency data. Called by GetUserCurrency
    private bool DeserializeUserCurrency(string text, out string currency, out double userCurrencyUSDExchangeInverse)
    {
        try {
            Dictionary<string, object> reply = Json.Deserialize(text) as Dictionary<string, object>;
            Dictionary<string, object> currencyInfo = (Dictionary<string, object>)reply["currency"];
            currency = (string)currencyInfo["user_currency"];
            userCurrencyUSDExchangeInverse = Convert.ToDouble(currencyInfo["usd_exchange_inverse"]);

            return true;
        }
        catch (InvalidCastException e)
        {
            Debug.Log("InvalidCastException");
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
        }
        catch (KeyNotFoundException e)
        {
            Debug.Log("KeyNotFoundException");
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
        }
        catch (NullReferenceException e)
        {
            Debug.Log("NullReferenceException");
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
        }

        // Out parameters must be assigned on every path; these are the values the caller's fields
        // hold after a failed parse.
        currency = string.Empty;
        userCurrencyUSDExchangeInverse = 1.0;
        return false;
    }
    
    // deserialize the API request for coin package prices. Called by GetPackagePrices
    private bool DeserializeFacebookIAPProduct(string text, ref FacebookIAPProduct coinPackage)
    {
        return false;
    }
      
    // deserialize post-payment response

    private bool DeserializePaymentResponse(string text, out string paymentID)
    {
        // Convert.ToString turns numeric and string payment ids alike into a string; malformed
        // JSON or a missing key returns false with an empty id.
        try {
            Dictionary<string, object> a = Json.Deserialize(text) as Dictionary<string, object>;
            paymentID = Convert.ToString(a["payment_id"]);
            return true;
        }
        catch (InvalidCastException e)
        {
            Debug.Log("InvalidCastException");
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
        }
        catch (KeyNotFoundException e)
        {
            Debug.Log("KeyNotFoundException");
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
        }
        catch (NullReferenceException e)
        {
            Debug.Log("NullReferenceException");
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
        }

        paymentID = string.Empty;
        return false;
    }

    /// <summary>
    /// Any reply whose text contains "cancel" is a cancellation. Otherwise, an error-free reply
    /// with a payment_id is a success, and anything else is a failure. Each branch sends two funnel
    /// events, one keyed by entry point and one by item type.
    /// </summary>
    public void PaymentCallback(FBResult response)
    {
        // Tested before Error, so a cancelled dialog is logged as a cancellation rather than a
        // failure.
        if (response.Text.Contains("cancel"))
        {


            FunnelHelper.CreateGAFunnelEvent("Purchase3_Result:Cancel:" + FunnelHelper.PurchaseEntryPoint_Type, true);
            FunnelHelper.CreateGAFunnelEvent("Purchase3_Result:Cancel:" + FunnelHelper.PurchaseItem_Type, true);

            Logger.Log("Payment Cancel.");
            return;
        }

        string paymentID;
        if (string.IsNullOrEmpty(response.Error) && DeserializePaymentResponse(response.Text, out paymentID))
        {
            FunnelHelper.CreateGAFunnelEvent("Purchase3_Result:Success:" + FunnelHelper.PurchaseEntryPoint_Type, true);
            FunnelHelper.CreateGAFunnelEvent("Purchase3_Result:Success:" + FunnelHelper.PurchaseItem_Type, true);


            // payment was completed
            Logger.Log("Payment complete.");

            Debug.Log("Payment complete");
            Debug.Log("Payment id:" + paymentID);

            // Grant the user the purchased package
            int coins = 0;

            // Episode ids 11–15 grant a grade-based bonus instead of numCoins; this depends on
            // GetFacebookIAPProduct having set productIndex for this same purchase.
            if (productIndex >= 11 && productIndex <= 15)
            {
                coins = getSkipEpisodeBonus(productIndex);

            }
            else
            {
                coins = activeFacebookIAPProduct.numCoins;
            }

            // Zero coins, such as for id 6 (STRIKE_499, whose numCoins is unset), records a pay
            // result of -1 instead of crediting the account.
            if (coins > 0)
            {
                GamePlayer.Instance.BuyCoinToAccount(coins);
            }
            else
            {
                PayHelper.SetPayResult(-1);
            }

            GAHelper.FacebookPayment(response);

            // Save payment object to BaasBox
            string mFb_ID = FacebookUserProfile.ID;
            string mFb_Name = FacebookUserProfile.UserFullName;
            string mFb_Country = FacebookUserProfile.Location;
            string mLocal_user_id = string.Empty;
            string mPlatform = "Facebook";
            string mItem_type = "In-App Purchase";
            // activeFacebookIAPProduct is the copy taken in OnBuyCoins, so localPrice is whatever
            // the array held then, or 0 if prices had not been calculated.
            string mItem_product = activeFacebookIAPProduct.objectID;
            int mItem_quantity = 1;
            string mTrans_currency = userCurrency;
            string mTrans_amount = activeFacebookIAPProduct.localPrice.ToString();
            string mTrans_time_created = DateTime.UtcNow.ToShortDateString() + " " + DateTime.UtcNow.ToShortTimeString();
            string mTrans_time_server = mTrans_time_created;

            // It is better to make sure the request is made at this moment
            PaymentObjectHelper.PaymentObjectInfo model = new PaymentObjectHelper.PaymentObjectInfo
            {
                fb_id = mFb_ID,
                fb_name = mFb_Name,
                fb_country = mFb_Country,
                local_user_id = mLocal_user_id,
                platform = mPlatform,
                item_type = mItem_type,
                item_product = mItem_product,
                item_quantity = mItem_quantity.ToString(),
                trans_amount = mTrans_amount,
                trans_currency = mTrans_currency,
                trans_time_created = mTrans_time_server,
            };

            // Only exceptions thrown synchronously by this call are caught and logged; coins have
            // already been granted by this point.
            try
            {
                Debug.Log("Start to save Payment Object to BaasBox");
                PaymentObjectHelper.CreateRemotePaymentObjectBaasBox(model);
            }
            catch (Exception)
            {
                Debug.LogError("Save Facebook Payment Object to BaasBox exception!");
            }
        }
        else
        {
            FunnelHelper.CreateGAFunnelEvent("Purchase3_Result:Failure:" + FunnelHelper.PurchaseEntryPoint_Type, true);
            FunnelHelper.CreateGAFunnelEvent("Purchase3_Result:Failure:" + FunnelHelper.PurchaseItem_Type, true);

            // payment failed, check error
            Logger.Log("Payment error.");

            Debug.Log("Payment error");
        }
    }

    /// <summary>
    /// Remembers the chosen product for PaymentCallback, then opens payment. In the web player it
    /// calls the page's FBPay function with the product URL; otherwise it calls FB.Canvas.Pay with
    /// action purchaseitem and quantity 1.
    /// </summary>
    public void OnBuyCoins(FacebookIAPProduct priceData)
    {
        Debug.Log("OnBuyCoins");

        // FacebookIAPProduct is a struct, so this stores a copy: later writes to products do not
        // reach it, though the price dictionary is the same object.
        activeFacebookIAPProduct = priceData;

        if (Global.IsWebPlayer)
        {
            Application.ExternalCall("FBPay", priceData.url);
        }
        else
        {
            FB.Canvas.Pay(priceData.url, "purchaseitem", 1, null, null, null, null, null, PaymentCallback);
        }
    }

    /// <summary>
    /// One purchasable product. url is the page passed to the payment dialog, objectID is what the
    /// price requests query, and price maps a currency code to an amount. localPrice is set by
    /// CalculateLocalPrices, and valid is set false there when no usable price exists.
    /// </summary>
    public struct FacebookIAPProduct
    {
        public string url;
        public int numCoins;
        public string objectID;
        public Dictionary<string, double> price;
        public double localPrice;
        public bool valid;
    }
}
