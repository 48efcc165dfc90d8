using System;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;

/// <summary>
/// IAP assets of the game store
/// </summary>
public class CyretecIAPAssets : IStoreAssets {
    /**
		static members
	*/
	//coins --currency item 
	public const string COIN_CURRENCY_ITEM_ID = "currency_coin";

	//1000 pack
	public const string ONE_THOUSAND_PACK_PRODUCT_ID = "1000_pack";

    //2000 pack
    public const string TWO_THOUSAND_PACK_PRODUCT_ID = "2000_pack";

	//5000 pack
	public const string FIVE_THOUSAND_PACK_PRODUCT_ID = "5000_pack";
	
	//10000 pack
	public const string TEN_THOUSAND_PACK_PRODUCT_ID = "10000_pack";
	
	//20000 pack
	public const string TWENTY_THOUSAND_PACK_PRODUCT_ID = "20000_pack";

    //40000 pack
    public const string FORTY_THOUSAND_PACK_PRODUCT_ID = "40000_pack";
    
    //50000 pack
    public const string FIFTY_THOUSAND_PACK_PRODUCT_ID = "50000_pack";

    //60000 pack
    public const string SIXTY_THOUSAND_PACK_PRODUCT_ID = "60000_pack";

    //100000 pack
    public const string ONE_HANDRED_THOUSAND_PACK_PRODUCT_ID = "100000_pack";

    //1000 gems pack
    public const string ONE_THOUSAND_GEMS_PRODUCT_ID = "1000_gems";

    //2000 gems pack
    public const string TWO_THOUSAND_GEMS_PRODUCT_ID = "2000_gems";

	//5000 gems pack
	public const string FIVE_THOUSAND_GEMS_PRODUCT_ID = "5000_gems";
	
	//10000 gems pack
	public const string TEN_THOUSAND_GEMS_PRODUCT_ID = "10000_gems";
	
	//20000 gems pack
	public const string TWENTY_THOUSAND_GEMS_PRODUCT_ID = "20000_gems";

    //40000 gems pack
    public const string FORTY_THOUSAND_GEMS_PRODUCT_ID = "40000_gems";

    //50000 gems pack
    public const string FIFTY_THOUSAND_GEMS_PRODUCT_ID = "50000_gems";

    //60000 gems pack
    public const string SIXTY_THOUSAND_GEMS_PRODUCT_ID = "60000_gems";

    //100000 gems pack
    public const string ONE_HANDRED_THOUSAND_GEMS_PRODUCT_ID = "100000_gems";

    //strike back 4.99
    public const string STRIKE_499_PRODUCT_ID = "499_strike_id_2";
    /// <summary>
    /// Soomla item id of this good. The matching "_PRODUCT_ID" constant above is the market product
    /// id charged for it. The same split holds for every good below.
    /// </summary>
    public const string STRIKE_499 = "STRIKE_499";

    //strike back 29.99
    public const string STRIKE_2999_PRODUCT_ID = "2999_strike_id_2";
    /// <summary>
    /// Item id for the 29.99 strike-back good. PayHelper maps PAY_STRIKE_2999 to this same string.
    /// </summary>
    public const string STRIKE_2999 = "STRIKE_2999";

    //strike back 49.99
    public const string STRIKE_4999_PRODUCT_ID = "4999_strike_id";
    /// <summary>
    /// Item id for the 49.99 strike-back good. PayHelper uses the same string for PAY_STRIKE_4999.
    /// </summary>
    public const string STRIKE_4999 = "STRIKE_4999";

    //strike back 69.99
    public const string STRIKE_6999_PRODUCT_ID = "6999_strike_id";
    /// <summary>
    /// Item id for the 69.99 strike-back good. PayHelper uses the same string for PAY_STRIKE_6999.
    /// </summary>
    public const string STRIKE_6999 = "STRIKE_6999";

    //strike back 99.99
    public const string STRIKE_9999_PRODUCT_ID = "9999_strike_id";
    /// <summary>
    /// Item id for the 99.99 strike-back good. PayHelper uses the same string for PAY_STRIKE_9999.
    /// </summary>
    public const string STRIKE_9999 = "STRIKE_9999";

    //episode 39.99
    public const string EPISODE_3999_PRODUCT_ID = "3999_episode_id";
    /// <summary>
    /// Item id for the 39.99 episode good. Its product id carries no "_2" suffix, unlike the 4.99
    /// and 29.99 strike-back ids, so product ids do not share one pattern.
    /// </summary>
    public const string EPISODE_3999 = "EPISODE_3999";

    //episode 49.99
    public const string EPISODE_4999_PRODUCT_ID = "4999_episode_id";
    /// <summary>
    /// Item id for the 49.99 episode good. It matches the string PayHelper uses for
    /// PAY_EPISODE_4999.
    /// </summary>
    public const string EPISODE_4999 = "EPISODE_4999";

    //episode 59.99
    public const string EPISODE_5999_PRODUCT_ID = "5999_episode_id";
    /// <summary>
    /// Item id for the 59.99 episode good. It matches the string PayHelper uses for
    /// PAY_EPISODE_5999.
    /// </summary>
    public const string EPISODE_5999 = "EPISODE_5999";

    //episode 79.99
    public const string EPISODE_7999_PRODUCT_ID = "7999_episode_id";
    /// <summary>
    /// Item id for the 79.99 episode good. It matches the string PayHelper uses for
    /// PAY_EPISODE_7999.
    /// </summary>
    public const string EPISODE_7999 = "EPISODE_7999";

    //episode 99.99
    public const string EPISODE_9999_PRODUCT_ID = "9999_episode_id";
    /// <summary>
    /// Item id for the 99.99 episode good. It matches the string PayHelper uses for
    /// PAY_EPISODE_9999.
    /// </summary>
    public const string EPISODE_9999 = "EPISODE_9999";

    //puppy 4.99
    public const string PUPPY_499_PRODUCT_ID = "499_puppy_id";
    /// <summary>
    /// Item id for the 4.99 puppy good. PayHelper maps no PaymentType to any puppy id.
    /// </summary>
    public const string PUPPY_499 = "PUPPY_499";

    //puppy 29.99
    public const string PUPPY_2999_PRODUCT_ID = "2999_puppy_id";
    /// <summary>
    /// Item id for the 29.99 puppy good.
    /// </summary>
    public const string PUPPY_2999 = "PUPPY_2999";

    //puppy 49.99
    public const string PUPPY_4999_PRODUCT_ID = "4999_puppy_id";
    /// <summary>
    /// Item id for the 49.99 puppy good.
    /// </summary>
    public const string PUPPY_4999 = "PUPPY_4999";

    //puppy 69.99
    public const string PUPPY_6999_PRODUCT_ID = "6999_puppy_id";
    /// <summary>
    /// Item id for the 69.99 puppy good.
    /// </summary>
    public const string PUPPY_6999 = "PUPPY_6999";

    //puppy 99.99
    public const string PUPPY_9999_PRODUCT_ID = "9999_puppy_id";
    /// <summary>
    /// Item id for the 99.99 puppy good.
    /// </summary>
    public const string PUPPY_9999 = "PUPPY_9999";

    //fruit cake item
    public const string MUFFINCAKE_ITEM_ID = "fruit_cake";

    /** STRIKE BACK */

    /// <summary>
    /// STRIKE BACK VG
    /// </summary>
    public static VirtualGood STRIKE_499_PRODUCT = new LifetimeVG(
        "Get new strike-back",   // Name
        "Get new strike-back",   // Description
        STRIKE_499, // Id
        new PurchaseWithMarket(
            STRIKE_499_PRODUCT_ID, // Product id
            4.99
        )
    );

    /// <summary>
    /// STRIKE BACK VG(+bonus)
    /// </summary>
    public static VirtualGood STRIKE_2999_PRODUCT = new LifetimeVG(
        "Get new strike-back + bonus",   // Name
        "GGet new strike-back + bonus",   // Description
        STRIKE_2999, // Id
        new PurchaseWithMarket(
            STRIKE_2999_PRODUCT_ID, // Product id
            29.99
        )
    );

    /// <summary>
    /// STRIKE BACK VG(+more bonus)
    /// </summary>
    public static VirtualGood STRIKE_4999_PRODUCT = new LifetimeVG(
        "Get new strike-back + more bonus",   // Name
        "Get new strike-back + more bonus",   // Description
        STRIKE_4999, // Id
        new PurchaseWithMarket(
            STRIKE_4999_PRODUCT_ID, // Product id
            49.99
        )
    );

    /// <summary>
    /// STRIKE BACK VG(+extra bonus)
    /// </summary>
    public static VirtualGood STRIKE_6999_PRODUCT = new LifetimeVG(
        "Get new strike-back + extra bonus",   // Name
        "Get new strike-back + extra bonus",   // Description
        STRIKE_6999, // Id
        new PurchaseWithMarket(
            STRIKE_6999_PRODUCT_ID, // Product id
            69.99
        )
    );

    /// <summary>
    /// STRIKE BACK VG(+max bonus)
    /// </summary>
    public static VirtualGood STRIKE_9999_PRODUCT = new LifetimeVG(
        "Get new strike-back + max bonus",   // Name
        "Get new strike-back + max bonus",   // Description
        STRIKE_9999, // Id
        new PurchaseWithMarket(
            STRIKE_9999_PRODUCT_ID, // Product id
            99.99
        )
    );

    /**
        Episode - episode iap model
    */

    /// <summary>
    /// EPISODE VG
    /// </summary>
    public static VirtualGood EPISODE_3999_PRODUCT = new LifetimeVG(
        "Skip this episode",   // Name
        "Skip this episode",   // Description
        EPISODE_3999, // Id
        new PurchaseWithMarket(
            EPISODE_3999_PRODUCT_ID, // Product id
            39.99
        )
    );

    /// <summary>
    /// EPISODE VG(+more bonus)
    /// </summary>
    public static VirtualGood EPISODE_4999_PRODUCT = new LifetimeVG(
        "Skip this episode + more bonus",   // Name
        "Skip this episode + more bonus",   // Description
        EPISODE_4999, // Id
        new PurchaseWithMarket(
            EPISODE_4999_PRODUCT_ID, // Product id
            49.99
        )
    );

    /// <summary>
    /// EPISODE VG(+bonus)
    /// </summary>
    public static VirtualGood EPISODE_5999_PRODUCT = new LifetimeVG(
        "Skip this episode + bonus",   // Name
        "Skip this episode + bonus",   // Description
        EPISODE_5999, // Id
        new PurchaseWithMarket(
            EPISODE_5999_PRODUCT_ID, // Product id
            59.99
        )
    );

    /// <summary>
    /// EPISODE VG(+extra bonus)
    /// </summary>
    public static VirtualGood EPISODE_7999_PRODUCT = new LifetimeVG(
        "Skip this episode + extra bonus",   // Name
        "Skip this episode + extra bonus",   // Description
        EPISODE_7999, // Id
        new PurchaseWithMarket(
            EPISODE_7999_PRODUCT_ID, // Product id
            79.99
        )
    );

    /// <summary>
    /// EPISODE VG(+max bonus)
    /// </summary>
    public static VirtualGood EPISODE_9999_PRODUCT = new LifetimeVG(
        "Skip this episode + max bonus",   // Name
        "Skip this episode + max bonus",   // Description
        EPISODE_9999, // Id
        new PurchaseWithMarket(
            EPISODE_9999_PRODUCT_ID, // Product id
            99.99
        )
    );

    /**
        PUPPY - puppy iap model
    */

    /// <summary>
    /// PUPPY VG
    /// </summary>
    public static VirtualGood PUPPY_499_PRODUCT = new LifetimeVG(
        "Get treat for puppy",   // Name
        "Get treat for puppy",   // Description
        PUPPY_499, // Id
        new PurchaseWithMarket(
            PUPPY_499_PRODUCT_ID, // Product id
            4.99
        )
    );

    /// <summary>
    /// PUPPY VG(+bonus)
    /// </summary>
    public static VirtualGood PUPPY_2999_PRODUCT = new LifetimeVG(
        "Get treat for puppy + bonus",   // Name
        "Get treat for puppy + bonus",   // Description
        PUPPY_2999, // Id
        new PurchaseWithMarket(
            PUPPY_2999_PRODUCT_ID, // Product id
            29.99
        )
    );

    /// <summary>
    /// PUPPY VG(+more bonus)
    /// </summary>
    public static VirtualGood PUPPY_4999_PRODUCT = new LifetimeVG(
        "Get treat for puppy + more bonus",   // Name
        "Get treat for puppy + more bonus",   // Description
        PUPPY_4999, // Id
        new PurchaseWithMarket(
            PUPPY_4999_PRODUCT_ID, // Product id
            49.99
        )
    );

    /// <summary>
    /// PUPPY VG(+extra bonus)
    /// </summary>
    public static VirtualGood PUPPY_6999_PRODUCT = new LifetimeVG(
        "Get treat for puppy + extra bonus",   // Name
        "Get treat for puppy + extra bonus",   // Description
        PUPPY_6999, // Id
        new PurchaseWithMarket(
            PUPPY_6999_PRODUCT_ID, // Product id
            69.99
        )
    );

    /// <summary>
    /// PUPPY VG(+max bonus)
    /// </summary>
    public static VirtualGood PUPPY_9999_PRODUCT = new LifetimeVG(
        "Get treat for puppy + max bonus",   // Name
        "Get treat for puppy + max bonus",   // Description
        PUPPY_9999, // Id
        new PurchaseWithMarket(
            PUPPY_9999_PRODUCT_ID, // Product id
            99.99
        )
    );

    // Currency
	public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
		"Coins",                //Name
        "Coins you can use in game",          //Description
		COIN_CURRENCY_ITEM_ID //ITEM ID
	);

	/** Nomal Packs **/
	
	// 1000 package
	public static VirtualCurrencyPack ONE_THOUSAND_PACK = new VirtualCurrencyPack(
        "1000 coins",                                       // Name
        "You will get 1000 coins",                          // Description
		"coin_1000",                                        // Item ID
		1000,                                               // Number of currencies in the pack
		COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
		new PurchaseWithMarket(ONE_THOUSAND_PACK_PRODUCT_ID, 0.99)  // Purchase type, here we will use it as a payment
	);

    // 2000 package
    public static VirtualCurrencyPack TWO_THOUSAND_PACK = new VirtualCurrencyPack(
        "2000 coins",                                       // Name
        "You will get 2000 coins",                          // Description
        "coin_2000",                                        // Item ID
        2000,                                               // Number of currencies in the pack
        COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
        new PurchaseWithMarket(TWO_THOUSAND_PACK_PRODUCT_ID, 1.99)  // Purchase type, here we will use it as a payment
    );

    // 5000 package
    public static VirtualCurrencyPack FIVE_THOUSAND_PACK = new VirtualCurrencyPack(
        "5000 coins",                                       // Name
        "You will get 5000 coins",                          // Description
		"coin_5000",                                        // Item ID
		5000,                                               // Number of currencies in the pack
		COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
		new PurchaseWithMarket(FIVE_THOUSAND_PACK_PRODUCT_ID, 4.99)  // Purchase type, here we will use it as a payment
	);

	// 10000 package
	public static VirtualCurrencyPack TEN_THOUSAND_PACK = new VirtualCurrencyPack(
        "10000 coins",                                      // Name
        "You will get 10000 coins",                         // Description
		"coin_10000",                                       // Item ID
		10000,                                              // Number of currencies in the pack
		COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
		new PurchaseWithMarket(TEN_THOUSAND_PACK_PRODUCT_ID, 9.99)  // Purchase type, here we will use it as a payment
	);

	// 20000 package
	public static VirtualCurrencyPack TWENTY_THOUSAND_PACK = new VirtualCurrencyPack(
        "20000 coins",                                      // Name
        "You will get 20000 coins",                         // Description
		"coin_20000",                                       // Item ID
		20000,                                              // Number of currencies in the pack
		COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
		new PurchaseWithMarket(TWENTY_THOUSAND_PACK_PRODUCT_ID, 19.99) // Purchase type, here we will use it as a payment
	);

	// 40000 package
	public static VirtualCurrencyPack FORTY_THOUSAND_PACK = new VirtualCurrencyPack(
        "40000 coins",                                      // Name
        "You will get 40000 coins",                         // Description
		"coin_40000",                                       // Item ID
		40000,                                              // Number of currencies in the pack
		COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
		new PurchaseWithMarket(FORTY_THOUSAND_PACK_PRODUCT_ID, 39.99)  // Purchase type, here we will use it as a payment
	);
	
	// 50000 package
	public static VirtualCurrencyPack FIFTY_THOUSAND_PACK = new VirtualCurrencyPack(
        "50000 coins",                                      // Name
        "You will get 50000 coins",                         // Description
		"coin_50000",                                       // Item ID
		50000,                                              // Number of currencies in the pack
		COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
		new PurchaseWithMarket(FIFTY_THOUSAND_PACK_PRODUCT_ID, 49.99)  // Purchase type, here we will use it as a payment
	);

    // 60000 package
    public static VirtualCurrencyPack SIXTY_THOUSAND_PACK = new VirtualCurrencyPack(
        "60000 coins",                                      // Name
        "You will get 60000 coins",                         // Description
        "coin_60000",                                       // Item ID
        60000,                                              // Number of currencies in the pack
        COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
        new PurchaseWithMarket(SIXTY_THOUSAND_PACK_PRODUCT_ID, 59.99)  // Purchase type, here we will use it as a payment
    );

    // 100000 package
    public static VirtualCurrencyPack ONE_HANDRED_THOUSAND_PACK = new VirtualCurrencyPack(
        "100000 coins",                                      // Name
        "You will get 100000 coins",                         // Description
        "coin_100000",                                       // Item ID
        100000,                                              // Number of currencies in the pack
        COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
        new PurchaseWithMarket(ONE_HANDRED_THOUSAND_PACK_PRODUCT_ID, 99.99)  // Purchase type, here we will use it as a payment
    );

    // 1000 gems package
    public static VirtualCurrencyPack ONE_THOUSAND_GEMS = new VirtualCurrencyPack(
        "1000 gems",                                        // Name
        "You will get 1000 gems",                           // Description
        "gems_1000",                                        // Item ID
        1000,                                               // Number of currencies in the pack
        COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
        new PurchaseWithMarket(ONE_THOUSAND_GEMS_PRODUCT_ID, 0.99)  // Purchase type, here we will use it as a payment
    );

    // 2000 gems package
    public static VirtualCurrencyPack TWO_THOUSAND_ = new VirtualCurrencyPack(
        "2000 gems",                                        // Name
        "You will get 2000 gems",                           // Description
        "gems_2000",                                        // Item ID
        2000,                                               // Number of currencies in the pack
        COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
        new PurchaseWithMarket(TWO_THOUSAND_GEMS_PRODUCT_ID, 1.99)  // Purchase type, here we will use it as a payment
    );

    // 5000 gems package
    public static VirtualCurrencyPack FIVE_THOUSAND_GEMS = new VirtualCurrencyPack(
        "5000 gems",                                        // Name
        "You will get 5000 gems",                           // Description
		"gems_5000",                                        // Item ID
		5000,                                               // Number of currencies in the pack
		COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
		new PurchaseWithMarket(FIVE_THOUSAND_GEMS_PRODUCT_ID, 4.99)  // Purchase type, here we will use it as a payment
	);

	// 10000 gems package
	public static VirtualCurrencyPack TEN_THOUSAND_GEMS = new VirtualCurrencyPack(
        "10000 gems",                                       // Name
        "You will get 10000 gems",                          // Description
		"gems_10000",                                       // Item ID
		10000,                                              // Number of currencies in the pack
		COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
		new PurchaseWithMarket(TEN_THOUSAND_GEMS_PRODUCT_ID, 9.99)  // Purchase type, here we will use it as a payment
	);

	// 20000 gems package
	public static VirtualCurrencyPack TWENTY_THOUSAND_GEMS = new VirtualCurrencyPack (
        "20000 gems",                                       // Name
        "You will get 20000 gems",                          // Description
		"gems_20000",                                       // Item ID
		20000,                                              // Number of currencies in the pack
		COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
		new PurchaseWithMarket(TWENTY_THOUSAND_GEMS_PRODUCT_ID, 19.99) // Purchase type, here we will use it as a payment
	);

	// 40000 gems package
	public static VirtualCurrencyPack FORTY_THOUSAND_GEMS = new VirtualCurrencyPack(
        "40000 gems",                                       // Name
        "You will get 40000 gems",                          // Description
		"gems_40000",                                       // Item ID
		40000,                                              // Number of currencies in the pack
		COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
		new PurchaseWithMarket(FORTY_THOUSAND_GEMS_PRODUCT_ID, 39.99)  // Purchase type, here we will use it as a payment
	);
	
	// 50000 gems package
	public static VirtualCurrencyPack FIFTY_THOUSAND_GEMS = new VirtualCurrencyPack(
        "50000 gems",                                       // Name
        "You will get 50000 gems",                          // Description
		"gems_50000",                                       // Item ID
		50000,                                              // Number of currencies in the pack
		COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
		new PurchaseWithMarket(FIFTY_THOUSAND_GEMS_PRODUCT_ID, 49.99)  // Purchase type, here we will use it as a payment
	);

    // 60000 gems package
    public static VirtualCurrencyPack SIXTY_THOUSAND_GEMS = new VirtualCurrencyPack(
        "60000 gems",                                       // Name
        "You will get 60000 gems",                          // Description
        "gems_60000",                                       // Item ID
        60000,                                              // Number of currencies in the pack
        COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
        new PurchaseWithMarket(SIXTY_THOUSAND_GEMS_PRODUCT_ID, 59.99)  // Purchase type, here we will use it as a payment
    );

    // 100000 gems package
    public static VirtualCurrencyPack ONE_HANDRED_THOUSAND_GEMS = new VirtualCurrencyPack(
        "100000 gems",                                       // Name
        "You will get 100000 gems",                          // Description
        "gems_100000",                                       // Item ID
        100000,                                              // Number of currencies in the pack
        COIN_CURRENCY_ITEM_ID,                              // the currency associated with this pack
        new PurchaseWithMarket(ONE_HANDRED_THOUSAND_GEMS_PRODUCT_ID, 99.99)  // Purchase type, here we will use it as a payment
    );

    // Single use goods (consumable)
    public static VirtualGood MUFFINCAKE_GOOD = new SingleUseVG(
        "Fruit Cake",                              // Name
        "Customers buy a double portion on each purchase of this cake",        // Description
        MUFFINCAKE_ITEM_ID,                         // Item ID
        new PurchaseWithVirtualItem(COIN_CURRENCY_ITEM_ID, 225)
    );

    // just keeping a "List of VirtualItems" that we want to define as part of the CATEGORY GENERAL(0).
    public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
        "General", new List<string>(new string[] {
            MUFFINCAKE_GOOD.ItemId,
        })
    );

    /** implement function **/
    public int GetVersion() { return 0; }
	/// <summary>
	/// The store registers exactly one currency, the coin. Every pack in this class names
	/// COIN_CURRENCY_ITEM_ID as its currency, so any pack that is registered adds to this one
	/// balance.
	/// </summary>
	public VirtualCurrency[] GetCurrencies() {
		// A new array is built on each call, so callers cannot change the stored list.
		return new VirtualCurrency[]{COIN_CURRENCY};
	}
	
	/// <summary>
	/// Only the fruit cake is registered as a good. The strike-back, episode and puppy goods are
	/// defined as fields in this class but are not returned here.
	/// </summary>
	public VirtualGood[] GetGoods() {
		// The fruit cake is paid for with 225 coins, not through the market. So it only works
		// while COIN_CURRENCY stays registered.
		return new VirtualGood[]{MUFFINCAKE_GOOD};
	}
	
	/// <summary>
	/// Only six coin packs are registered, from 5000 to 100000. The 1000, 2000 and 50000 coin packs
	/// and all gem packs are defined in this class but not returned. PayHelper searches only this
	/// list, so it can buy only these six.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		// Any id that PayHelper maps must appear in this list, or its store lookup finds nothing.
		// For example, "coin_5000" resolves only because FIVE_THOUSAND_PACK is included here.
		return new VirtualCurrencyPack[] {			
			FIVE_THOUSAND_PACK,
			TEN_THOUSAND_PACK,
			TWENTY_THOUSAND_PACK,
			FORTY_THOUSAND_PACK,
			SIXTY_THOUSAND_PACK,
			ONE_HANDRED_THOUSAND_PACK
		};
	}
	
	/// <summary>
	/// Returns the single General category. Its item list must name only ids that are registered as
	/// goods, which today means the fruit cake.
	/// </summary>
	public VirtualCategory[] GetCategories() {
        return new VirtualCategory[] { 
            GENERAL_CATEGORY
        };
	}
}
