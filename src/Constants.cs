/*
 * Holds the game's fixed strings and numbers in one static class: resource-name templates, icon
 * frame names, purchase amounts, post texts and links, funnel event names, scene names and index
 * values. Most members are const, so their values are copied into referencing code at compile time
 * and a change needs those callers rebuilt; the rest are static fields set once when their type
 * initializes. GetPlatform and GetPlatformPrefix turn Application.platform into a tag, and the
 * Resource and AssetBundleParse templates prepend that prefix and keep a {0} placeholder for
 * string.Format. The nested structs only group members and hold no instance data.
 */
using UnityEngine;

public static class Constants
{
	public const string AndroidPassword = "YOUR_ANDROID_KEYSTORE_PASSWORD";

	/// <summary>
	/// The default is ten characters, each the digit '1'; it is a string rather than a number, so
	/// its length and every character are part of the value.
	/// </summary>
	public const string ShowLevelGreetingsDefaultValue = "1111111111";

	/// <summary>
	/// Starts with an underscore and ends in the .dat extension, so it forms a file name when
	/// appended to a key: "abc" + LocalUserAccountSuffix is "abc_LocalUserAccount.dat".
	/// </summary>
	public const string LocalUserAccountSuffix = "_LocalUserAccount.dat";

	/// <summary>
	/// Begins with '@', so plain concatenation after a user name or id yields a whole email-shaped
	/// string with no separator to add.
	/// </summary>
	public const string EmailDefaultSuffix = "@facebook.com";

	/// <summary>
	/// The {0} placeholder appears twice and string.Format fills both from one argument:
	/// Format(WheelIconAtlasPath, 4) gives "MainGame/Levels/Level4/Level4WheelIcons", so the folder
	/// and the asset name always share the level number.
	/// </summary>
	public const string WheelIconAtlasPath = "MainGame/Levels/Level{0}/Level{0}WheelIcons";

	/// <summary>
	/// Four sprite names for icon win frames that differ only in the colour after "IconWinFrame_".
	/// </summary>
	public const string OrangeIconFrame = "IconWinFrame_Orange";

	public const string BlueIconFrame = "IconWinFrame_Blue";

	public const string GreenIconFrame = "IconWinFrame_Green";

	public const string GoldIconFrame = "IconWinFrame_Gold";

	/// <summary>
	/// Despite Url in its name, the value is a project-relative file path under Assets with forward
	/// slashes.
	/// </summary>
	public const string BuildXmlUrl = "Assets/Scripts/Editor/BuildConfig.xml";

	public const int SyncPeriod = 30;

	/// <summary>
	/// Held as a literal dotted IPv4 string, so reaching it needs no host-name lookup, and moving
	/// the target means editing this value.
	/// </summary>
	public const string PingServerIP = "31.13.75.17";

	public const string PuppyBarkSpriteName = "Puppy_21";

	/// <summary>
	/// A class name and a key name paired for limited-time offer records; they are separate
	/// constants, so either can change without the other.
	/// </summary>
	public const string LimitedTimeOffersClassName = "LimitedTimeOffers";

	public const string LimitedTimeOffersTypeKeyName = "Type";

	/// <summary>
	/// Ends in a slash, so a relative file name appended to it gives a full object path without
	/// inserting a separator.
	/// </summary>
	public const string AmazonS3Uri = "https://assets.example/kingbling/";

	public const string WinningLineGroupName = "WinningLinesGroup";

	/// <summary>
	/// A jagged array of three rows holding 12, 8 and 10 entries. Together the rows contain each
	/// integer from 1 to 30 exactly once: row 0 has 1 to 11 plus 30, row 1 has 12 to 19 and row 2
	/// has 20 to 29, so finding a value's row takes a search, not arithmetic. The arrays are
	/// shared, so a write to any entry is seen by every reader.
	/// </summary>
	public static int[][] WinningLineMatrix = new int[3][]
	{
		new int[12]
		{
			1, 2, 3, 4, 5, 6, 7, 8, 9, 10,
			11, 30
		},
		new int[8] { 12, 13, 14, 15, 16, 17, 18, 19 },
		new int[10] { 20, 21, 22, 23, 24, 25, 26, 27, 28, 29 }
	};

	/// <summary>
	/// A switch expression on Application.platform: Android, iPhone, the Windows editor and WebGL
	/// each get their own tag, and every other platform, including other editors and standalone
	/// players, falls through to "Web".
	/// </summary>
	public static string GetPlatform()
	{
		return Application.platform switch
		{
			RuntimePlatform.Android => "Android", 
			RuntimePlatform.IPhonePlayer => "IOS", 
			RuntimePlatform.WindowsEditor => "WindowsEditor", 
			RuntimePlatform.WebGLPlayer => "WebGL", 
			_ => "Web", 
		};
	}

	/// <summary>
	/// The same mapping with a trailing underscore for use as a name prefix, but with no
	/// WindowsEditor case: in the Windows editor GetPlatform returns "WindowsEditor" while this
	/// returns "Web_", so names built from it use the Web_ variant there.
	/// </summary>
	public static string GetPlatformPrefix()
	{
		return Application.platform switch
		{
			RuntimePlatform.Android => "Android_", 
			RuntimePlatform.IPhonePlayer => "IOS_", 
			RuntimePlatform.WebGLPlayer => "WebGL_", 
			_ => "Web_", 
		};
	}

	/// <summary>
	/// Three sync outcomes that keep a network exception apart from other failure; Success is 0,
	/// the enum's default value.
	/// </summary>
	public enum SyncRemoteDataResult
	{
		Success,
		Failure,
		NetworkException
	}

	/// <summary>
	/// Per-level name templates. Each static field is computed once when Resource initializes,
	/// joining GetPlatformPrefix() to a pattern with a {0} placeholder; on Android,
	/// string.Format(LevelBg, 3) gives "Android_Level3Bg". Application.platform does not change
	/// during a run, so computing the prefix once is enough.
	/// </summary>
	public struct Resource
	{
		public static string LevelBg = GetPlatformPrefix() + "Level{0}Bg";

		public static string LevelWheelIcons = GetPlatformPrefix() + "Level{0}WheelIcons";

		public static string LevelAnimation = GetPlatformPrefix() + "Level{0}Animation";

		public static string LevelGreetings = GetPlatformPrefix() + "Level{0}Greetings";

		/// <summary>
		/// Reads AssetBundleParse.LevelAssetBundleName, so initializing Resource also initializes
		/// AssetBundleParse; on iPhone the name is "IOS_Level{0}.assetbundle", and level 2 gives
		/// "IOS_Level2.assetbundle".
		/// </summary>
		public static readonly ResourceInfo LevelMainAssetBundle = new ResourceInfo
		{
			AssetBundleName = AssetBundleParse.LevelAssetBundleName + ".assetbundle"
		};

		/// <summary>
		/// The formatted argument goes straight after the prefix, before "Lines": on WebGL, an
		/// argument of 5 gives "WebGL_5Lines.assetbundle".
		/// </summary>
		public static readonly ResourceInfo WinningLineAssetBundle = new ResourceInfo
		{
			AssetBundleName = GetPlatformPrefix() + "{0}Lines.assetbundle"
		};

		/// <summary>
		/// The same pattern as LevelAnimation plus the .assetbundle extension, so the bundle file
		/// name and the asset name differ only by that suffix.
		/// </summary>
		public static readonly ResourceInfo KingAnimation = new ResourceInfo
		{
			AssetBundleName = GetPlatformPrefix() + "Level{0}Animation.assetbundle"
		};
	}

	/// <summary>
	/// A class, so the readonly fields in Resource fix only which instance they refer to;
	/// AssetBundleName inside each shared instance can still be reassigned, and every reader sees
	/// the change.
	/// </summary>
	public class ResourceInfo
	{
		public string AssetBundleName;
	}

	/// <summary>
	/// ClassName and AssetBundleKey hold the same text but are separate constants, so changing one
	/// leaves the other as it is.
	/// </summary>
	public struct AssetBundleParse
	{
		public const string ClassName = "AssetBundle";

		public const string AssetBundleKey = "AssetBundle";

		public const string FileNameKey = "FileName";

		public const string Version = "Version";

		/// <summary>
		/// Static readonly rather than const because it calls GetPlatformPrefix() at type
		/// initialization; the result keeps a {0} for the level, e.g. "WebGL_Level{0}" on WebGL.
		/// </summary>
		public static readonly string LevelAssetBundleName = GetPlatformPrefix() + "Level{0}";
	}

	/// <summary>
	/// Fixed amounts for purchase items. The values do not follow the first number in each member
	/// name (pack_1000_099USD holds 10000, pack_100000_9999USD holds 4500000), so check an amount
	/// by its value, not its name.
	/// </summary>
	public struct CoinsForEachPay
	{
		public const int pack_1000_099USD = 10000;

		public const int pack_2000_199USD = 13000;

		public const int pack_5000_499USD = 35000;

		public const int pack_10000_999USD = 80000;

		public const int pack_20000_1999USD = 210000;

		public const int pack_40000_3999USD = 180000;

		public const int pack_50000_4999USD = 1250000;

		public const int pack_60000_5999USD = 360000;

		public const int pack_100000_9999USD = 4500000;

		public const int gems_1000_099USD = 300;

		public const int gems_2000_199USD = 500;

		public const int gems_5000_499USD = 1500;

		public const int gems_10000_999USD = 3500;

		public const int gems_20000_1999USD = 8000;

		public const int gems_40000_3999USD = 12000;

		public const int gems_50000_4999USD = 18000;

		public const int gems_60000_5999USD = 25000;

		public const int gems_100000_9999USD = 60000;

		/// <summary>
		/// The five Strike bonus values rise from 0 to 850000, and the largest equals the last
		/// entry of every row in Pack_Episodes_Bonus.
		/// </summary>
		public const int pack_Strike_499USD_Bonus = 0;

		public const int pack_Strike_2999USD_Bonus = 71000;

		public const int pack_Strike_4999USD_Bonus = 204000;

		public const int pack_Strike_6999USD_Bonus = 424000;

		public const int pack_Strike_9999USD_Bonus = 850000;

		/// <summary>
		/// Nine rows of five values, indexed [row][column]; an index outside 0 to 8 or 0 to 4
		/// throws IndexOutOfRangeException. Values rise from left to right within each row, every
		/// row ends in 850000, and the first column falls from 116000 to 0, with the last two rows
		/// identical.
		/// </summary>
		public static int[][] Pack_Episodes_Bonus = new int[9][]
		{
			new int[5] { 116000, 188000, 276000, 561000, 850000 },
			new int[5] { 91000, 150000, 260000, 534000, 850000 },
			new int[5] { 67000, 135000, 236000, 520000, 850000 },
			new int[5] { 42000, 116000, 220000, 506000, 850000 },
			new int[5] { 18000, 96000, 196000, 493000, 850000 },
			new int[5] { 16000, 76000, 180000, 465000, 850000 },
			new int[5] { 7000, 62000, 156000, 451000, 850000 },
			new int[5] { 0, 42000, 140000, 438000, 850000 },
			new int[5] { 0, 42000, 140000, 438000, 850000 }
		};
	}

	public struct AppsFlyer
	{
		public const string dev_key_id = "YOUR_APPSFLYER_DEV_KEY";

		public const string apple_app_id = "YOUR_APPLE_APP_ID";
	}

	/// <summary>
	/// Post and pop-up texts, picture locations and links, grouped by a scenario prefix such as
	/// FirstTimeLogin, DailyBonus or HugeWin. Most scenarios use the suffixes Picture, LinkName,
	/// linkDescription, LinkCaption, Link, PopupMessage and KingMessage, though not every scenario
	/// has all of them and the casing varies (linkDescription, StrikeKing_linkLinkCaption), so
	/// names must be matched exactly.
	/// </summary>
	public struct FacebookConstants
	{
		public const string AppID = "YOUR_FACEBOOK_APP_ID";

		/// <summary>
		/// The two picture directories differ only in the size segment, 1200x630 or 150x150, and
		/// both end in a slash for appending a file name. Each _Picture constant repeats the full
		/// prefix literally rather than building on these, so moving the host means editing every
		/// one.
		/// </summary>
		public const string pictureDirectory = "http://203.0.113.10:8090/facebook/postpicture/1200x630/";

		public const string pictureDirectory_150x150 = "http://203.0.113.10:8090/facebook/postpicture/150x150/";

		public const string LinkCaption = "Friends: Join me to catch the king and earn chips for each other – No limit!";

		public const string LoginPicSpriteName = "FB_Avatar_Login";

		public const string DefaultPicSpriteName = "FB_Avatar_Default";

		/// <summary>
		/// A single string of permission scopes separated by a comma and a space, so splitting on
		/// the comma leaves a leading space on each item after the first.
		/// </summary>
		public const string Permission = "user_about_me, email, user_relationships, user_birthday, user_location, publish_actions, user_friends";

		/// <summary>
		/// The {0} takes the user id, which string.Format inserts as the path segment just before
		/// /picture.
		/// </summary>
		public const string PictureUrl = "https://graph.facebook.com/{0}/picture?type=normal&return_ssl_resources=1";

		/// <summary>
		/// Takes one argument: string.Format(NoChips_PopupMessage, 500) gives "Your chips is not
		/// enough, share to your friends to get 500 chips.".
		/// </summary>
		public const string NoChips_PopupMessage = "Your chips is not enough, share to your friends to get {0} chips.";

		public const string FirstTimeLogin_LinkName = "KING BLING'S CASINO: Vegas-style slots with huge jackpots!";

		public const string FirstTimeLogin_linkDescription = "Show that greedy King who's boss. Take the reels for a spin, you just might clean out the house!";

		public const string FirstTimeLogin_LinkCaption = "Play King Bling's Casino - Slots";

		public const string FirstTimeLogin_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/General.png";

		/// <summary>
		/// Every _Link constant in this struct holds the same text and ends in an empty fbid query
		/// value, so an id appended by concatenation becomes that value.
		/// </summary>
		public const string FirstTimeLogin_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string HelpMeEarn_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/slots.png";

		public const string PostToWall_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png";

		public const string DailyBonus_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/CatchtheKing.png";

		public const string DailyBonus_LinkName = "KING BLING'S CASINO: Vegas-style slots with fun mini-games!";

		public const string DailyBonus_linkDescription = "Catch the King in a fast-paced arcade game to steal extra chips, and teach him a lesson for teasing you!";

		public const string DailyBonus_LinkCaption = "Play King Bling's Casino - Slots";

		public const string DailyBonus_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string DailyBonus_PopupMessage = "You have collected {0} daily bonus chips.";

		public const string DailyBonus_KingMessage = "Like this mini-game? You can play it again when a strike button shows up next to King Bling. Better yet, you collect chips each time you play.";

		public const string HugeWin_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/HugeWin.png";

		public const string HugeWin_LinkName = "KING BLING'S CASINO: Vegas-style slots with huge jackpots!";

		public const string HugeWin_linkDescription = "Show that greedy King who's boss. Take the reels for a spin, you just might clean out the house!";

		public const string HugeWin_LinkCaption = "Play King Bling's Casino - Slots";

		public const string HugeWin_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string HugeWin_PopupMessage = "You won {0} chips!";

		public const string HugeWin_KingMessage = "CALL THE DOCTORS!  I'M HAVIING A HEART ATTACK!";

		public const string BigWin_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/BigWin.png";

		public const string BigWin_LinkName = "KING BLING'S CASINO: Vegas-style slots with great bonuses!";

		public const string BigWin_linkDescription = "Show that stingy King who's boss. Take the reels for a spin and see if you can rack up big wins!";

		public const string BigWin_LinkCaption = "Play King Bling's Casino – Slots";

		public const string BigWin_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string BigWin_PopupMessage = "You won {0} chips!";

		public const string BigWin_KingMessage = "HEY, HAVE YOU HACKED MY MACHINE?!";

		public const string FreeSpin_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/FreeSpin.png";

		public const string FreeSpin_LinkName = "KING BLING'S CASINO: Vegas-style slots with more chances to win big!";

		public const string FreeSpin_linkDescription = "Sit back and watch the reels rack up more chips. You've earned it!";

		public const string FreeSpin_LinkCaption = "Play King Bling's Casino – Slots";

		public const string FreeSpin_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string FreeSpin_PopupMessage = "You have won {0} chips from freespin.";

		public const string FreeSpin_KingMessage = "KEEP WINNING LIKE THIS, AND SOMETHING MIGHT HAPPEN TO YOUR PET!";

		public const string BonusWin_FacebookWall_Title = "Friends: Join me to catch the king and earn chips for each other – No limit!";

		public const string BonusWin_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/slots.png";

		/// <summary>
		/// Unlike the other LinkName values, this one holds a {0} placeholder, so it needs
		/// string.Format before display or the braces show literally.
		/// </summary>
		public const string BonusWin_LinkName = "You won {0} chips!";

		public const string BonusWin_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string BonusWin_KingMessage = "HEY, NOBODY LIKES A GREEDY PERSON LIKE YOU!";

		/// <summary>
		/// Five picture choices for StrikeKing; the image file names do not all match the member
		/// suffixes, e.g. StrikeKing_BigDog points to Scared.png and StrikeKing_Ketchup to
		/// Splatter.png.
		/// </summary>
		public const string StrikeKing_DuctTape = "http://203.0.113.10:8090/facebook/postpicture/1200x630/DuctTape.png";

		public const string StrikeKing_BigDog = "http://203.0.113.10:8090/facebook/postpicture/1200x630/Scared.png";

		public const string StrikeKing_Spank = "http://203.0.113.10:8090/facebook/postpicture/1200x630/Spank.png";

		public const string StrikeKing_Ketchup = "http://203.0.113.10:8090/facebook/postpicture/1200x630/Splatter.png";

		public const string StrikeKing_WaterBucket = "http://203.0.113.10:8090/facebook/postpicture/1200x630/WaterBucket.png";

		public const string StrikeKing_LinkName = "KING BLING'S CASINO: Vegas-style slots with colorful characters!";

		public const string StrikeKing_linkDescription = "King Bling is a bit of a bully, and sometimes he needs a taste of his own medicine!";

		public const string StrikeKing_linkLinkCaption = "Play King Bling's Casino - Slots";

		public const string StrikeKing_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string StrikeKing_PopupMessage = "You won {0} chips!";

		public const string StrikeKing_KingMessage = "Ok, fine, I’ll be quiet! – I thought you might need my help to win anything!";

		public const string OoC_FacebookWall_Title = "Friends: Join me to catch the king and earn chips for each other – No limit!";

		public const string OoC_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/slots.png";

		public const string OoC_LinkName = "I just ran out of chips at King Bling's Casino!";

		public const string OoC_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		/// <summary>
		/// The only numeric member of FacebookConstants; every other member is a string.
		/// </summary>
		public const int OoC_Bonus_Credit = 500;

		/// <summary>
		/// CommonLevelup and NewEpisodeUnlocked take their pictures from the 150x150 directory,
		/// while the other scenario pictures come from 1200x630.
		/// </summary>
		public const string CommonLevelup_Picture = "http://203.0.113.10:8090/facebook/postpicture/150x150/General.png";

		public const string CommonLevelup_LinkName = "First 5 clickers get 1,000 chips!";

		public const string CommonLevelup_linkDescription = "I have just unlocked level {0}! Click to see if you can do better.";

		public const string CommonLevelup_LinkCaption = "Play King Bling's Casino – Slots";

		public const string CommonLevelup_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string NewEpisodeUnlocked_Picture = "http://203.0.113.10:8090/facebook/postpicture/150x150/General.png";

		public const string NewEpisodeUnlocked_LinkName = "First 5 clickers get 1,000 chips!";

		public const string NewEpisodeUnlocked_linkDescription = "I beat episode {0} and on to {1} ...";

		public const string NewEpisodeUnlocked_LinkCaption = "Play King Bling's Casino – Slots";

		public const string NewEpisodeUnlocked_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		/// <summary>
		/// Level2Upgrade to Level11Upgrade are ten parallel sets of seven members. Only
		/// PopupMessage and KingMessage differ between levels; Picture, LinkName, linkDescription,
		/// LinkCaption and Link are the same in every set.
		/// </summary>
		public const string Level2Upgrade_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png";

		public const string Level2Upgrade_LinkName = "KING BLING'S CASINO: Vegas-style slots with an engaging story!";

		public const string Level2Upgrade_linkDescription = "You're one step closer to completing your journey on the island. See what happens in the next episode!";

		public const string Level2Upgrade_LinkCaption = "Play King Bling's Casino – Slots";

		public const string Level2Upgrade_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string Level2Upgrade_PopupMessage = "I'm up to episode 2 - Hardship!";

		/// <summary>
		/// The upgrade KingMessage texts use "\n\n" to split into two paragraphs, the second
		/// describing the next episode; Level11Upgrade_KingMessage is a single paragraph.
		/// </summary>
		public const string Level2Upgrade_KingMessage = "What an odd royal family! Now that you've learned how to play one of King Bling's slot machines you are equipped for survival in this strange land.\n\nIn the next episode, you and your trusty puppy will see what life is like for everyone else on the island.";

		public const string Level3Upgrade_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png";

		public const string Level3Upgrade_LinkName = "KING BLING'S CASINO: Vegas-style slots with an engaging story!";

		public const string Level3Upgrade_linkDescription = "You're one step closer to completing your journey on the island. See what happens in the next episode!";

		public const string Level3Upgrade_LinkCaption = "Play King Bling's Casino – Slots";

		public const string Level3Upgrade_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string Level3Upgrade_PopupMessage = "I'm up to episode 3 - Best Friends!";

		public const string Level3Upgrade_KingMessage = "Life on the island can be brutal, and King Bling shows no sympathy for his subjects, yet you've managed to earn enough to carry on for now.\n\nIn the next episode, how far must you go to protect your only friend on the island?";

		public const string Level4Upgrade_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png";

		public const string Level4Upgrade_LinkName = "KING BLING'S CASINO: Vegas-style slots with an engaging story!";

		public const string Level4Upgrade_linkDescription = "You're one step closer to completing your journey on the island. See what happens in the next episode!";

		public const string Level4Upgrade_LinkCaption = "Play King Bling's Casino – Slots";

		public const string Level4Upgrade_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string Level4Upgrade_PopupMessage = "I'm up to episode 4 - Jungle Forager!";

		public const string Level4Upgrade_KingMessage = "You and your puppy will always have each other's loyalty and friendship which has only grown stronger through the trials on Casino Island.\n\nIn the next episode, venture into the wild jungle to find food before something hungry finds you!";

		public const string Level5Upgrade_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png";

		public const string Level5Upgrade_LinkName = "KING BLING'S CASINO: Vegas-style slots with an engaging story!";

		public const string Level5Upgrade_linkDescription = "You're one step closer to completing your journey on the island. See what happens in the next episode!";

		public const string Level5Upgrade_LinkCaption = "Play King Bling's Casino – Slots";

		public const string Level5Upgrade_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string Level5Upgrade_PopupMessage = "I'm up to episode 5 - Deep Ocean!";

		public const string Level5Upgrade_KingMessage = "You've found some good things to eat after fighting your way through the thick jungle of Casino Island. Unfortunately, it's not enough to last long.\n\nIn the next episode,  dive into the dark depths of the ocean to find delicious seafood!";

		public const string Level6Upgrade_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png";

		public const string Level6Upgrade_LinkName = "KING BLING'S CASINO: Vegas-style slots with an engaging story!";

		public const string Level6Upgrade_linkDescription = "You're one step closer to completing your journey on the island. See what happens in the next episode!";

		public const string Level6Upgrade_LinkCaption = "Play King Bling's Casino – Slots";

		public const string Level6Upgrade_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string Level6Upgrade_PopupMessage = "I'm up to episode 6 - Pirates!";

		public const string Level6Upgrade_KingMessage = "Ah, tasty shellfish! This will keep you going a little longer.\n\nIn the next episode, our heroes aren't out of deep water yet. You must defend your meager stash from a brigade of pirates set on ransacking the island for all its worth!";

		public const string Level7Upgrade_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png";

		public const string Level7Upgrade_LinkName = "KING BLING'S CASINO: Vegas-style slots with an engaging story!";

		public const string Level7Upgrade_linkDescription = "You're one step closer to completing your journey on the island. See what happens in the next episode!";

		public const string Level7Upgrade_LinkCaption = "Play King Bling's Casino – Slots";

		public const string Level7Upgrade_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string Level7Upgrade_PopupMessage = "I'm up to episode 7 - Dream Feast!";

		public const string Level7Upgrade_KingMessage = "Victory! You've beaten back the pirates, and kept hold of your winnings. Now is a time for celebration.\n\nIn the next episode, a grand feast unlike any you've ever seen! If only it were real...";

		public const string Level8Upgrade_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png";

		public const string Level8Upgrade_LinkName = "KING BLING'S CASINO: Vegas-style slots with an engaging story!";

		public const string Level8Upgrade_linkDescription = "You're one step closer to completing your journey on the island. See what happens in the next episode!";

		public const string Level8Upgrade_LinkCaption = "Play King Bling's Casino – Slots";

		public const string Level8Upgrade_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string Level8Upgrade_PopupMessage = "I'm up to episode 8 - Millionaires!";

		public const string Level8Upgrade_KingMessage = "What an appetite! You've tasted everything and then some. Well, it is just a dream after all but maybe some day you can make it a reality!\n\nIn the next episode, what other dreams may come?";

		public const string Level9Upgrade_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png";

		public const string Level9Upgrade_LinkName = "KING BLING'S CASINO: Vegas-style slots with an engaging story!";

		public const string Level9Upgrade_linkDescription = "You're one step closer to completing your journey on the island. See what happens in the next episode!";

		public const string Level9Upgrade_LinkCaption = "Play King Bling's Casino – Slots";

		public const string Level9Upgrade_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string Level9Upgrade_PopupMessage = "I'm up to episode 9 - Beach Vacation!";

		public const string Level9Upgrade_KingMessage = "You really can have it all, in your dreams at least! If only you had a boat to sail away on.\n\nIn the next episode, life in a tropical paradise could actually be pretty great. Time for some dreamy fun in the sun!";

		public const string Level10Upgrade_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png";

		public const string Level10Upgrade_LinkName = "KING BLING'S CASINO: Vegas-style slots with an engaging story!";

		public const string Level10Upgrade_linkDescription = "You're one step closer to completing your journey on the island. See what happens in the next episode!";

		public const string Level10Upgrade_LinkCaption = "Play King Bling's Casino – Slots";

		public const string Level10Upgrade_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		public const string Level10Upgrade_PopupMessage = "I'm up to episode 10 - Revolution!";

		public const string Level10Upgrade_KingMessage = "Ah, what a refreshing day, basking in the sun. If only it had been real. Well maybe it could be, and why not?!\n\nIn the next episode, revolt! This island should be here for everyone to enjoy. Let's overthrow the king and make a wonderful life for all the citizens of Casino Island!";

		public const string Level11Upgrade_Picture = "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png";

		public const string Level11Upgrade_LinkName = "KING BLING'S CASINO: Vegas-style slots with an engaging story!";

		public const string Level11Upgrade_linkDescription = "You're one step closer to completing your journey on the island. See what happens in the next episode!";

		public const string Level11Upgrade_LinkCaption = "Play King Bling's Casino – Slots";

		public const string Level11Upgrade_Link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=";

		/// <summary>
		/// The only upgrade PopupMessage that gives no episode number and title.
		/// </summary>
		public const string Level11Upgrade_PopupMessage = "I helped bring democracy to King Bling Island!";

		public const string Level11Upgrade_KingMessage = "Freedom! You and the other islanders have banded together to overthrow the King and take over the casino. Now you can play the games for your own enjoyment instead of for survival. What a luxurious tropical paradise!";
	}

	/// <summary>
	/// Event names made of colon-separated parts, the last usually a phase (Start, Cancel or
	/// Complete). Loading events put the step they follow in the middle part, e.g.
	/// "Loading:AfterIntroVideo:Start", only the Post steps have Cancel, and the last three
	/// MainGame events end in an action name instead of a phase.
	/// </summary>
	public struct Funnel
	{
		public const string post_step1_start = "Post:Step1:Start";

		public const string post_step1_cancel = "Post:Step1:Cancel";

		public const string post_step1_complete = "Post:Step1:Complete";

		public const string post_step2_start = "Post:Step2:Start";

		public const string post_step2_cancel = "Post:Step2:Cancel";

		public const string post_step2_complete = "Post:Step2:Complete";

		public const string loginFB_complete = "LoginFB:Complete";

		public const string loading_afterInit_start = "Loading:AfterInit:Start";

		public const string loading_afterInit_complete = "Loading:AfterInit:Complete";

		public const string introslides_start = "IntroSlides:Start";

		public const string introslides_complete = "IntroSlides:Complete";

		public const string loading_afterIntroslides_start = "Loading:AfterIntroSlides:Start";

		public const string loading_afterIntroslides_complete = "Loading:AfterIntroSlides:Complete";

		public const string introvideo_start = "IntroVideo:Start";

		public const string introvideo_complete = "IntroVideo:Complete";

		public const string loading_afterIntrovideo_start = "Loading:AfterIntroVideo:Start";

		public const string loading_afterIntrovideo_complete = "Loading:AfterIntroVideo:Complete";

		public const string levelselection_start = "LevelSelection:Start";

		public const string levelselection_complete = "LevelSelection:Complete";

		public const string loading_afterLevelselection_start = "Loading:AfterLevelSelection:Start";

		public const string loading_afterLevelselection_complete = "Loading:AfterLevelSelection:Complete";

		public const string leveltutorial_start = "LevelTutorial:Start";

		public const string leveltutorial_complete = "LevelTutorial:Complete";

		public const string maingame_start = "MainGame:Start";

		public const string maingame_spin_start = "MainGame:StartSpin";

		public const string invite_friend = "MainGame:InviteFriend";

		public const string get_daily_bonus = "MainGame:GetDailyBonus";
	}

	public struct PushNotification
	{
		public const string game_thrive_id = "YOUR_GAMETHRIVE_APP_ID";

		public const string google_project_number = "YOUR_GOOGLE_PROJECT_NUMBER";
	}

	/// <summary>
	/// Scene name strings; Naviation holds "Navigation" and FeedPuppyGame holds "FeedPuppy", so an
	/// identifier does not always equal its value.
	/// </summary>
	public struct SceneName
	{
		public const string Init = "Init";

		public const string Loading = "Loading";

		public const string Naviation = "Navigation";

		public const string Intro = "Intro";

		public const string Pre = "Pre";

		public const string MainGame = "MainGame";

		public const string SpinnerGame = "SpinnerGame";

		public const string BoxesGame = "BoxesGame";

		public const string FeedPuppyGame = "FeedPuppy";

		public const string StrikeBackKing = "StrikeBackKing";
	}

	/// <summary>
	/// One-based page numbers from 1 to 6, unlike Level1_HelpMessageIndex below, which starts at 0.
	/// </summary>
	public struct SlidePage
	{
		public const int Page1 = 1;

		public const int Page2 = 2;

		public const int Page3 = 3;

		public const int Page4 = 4;

		public const int Page5 = 5;

		public const int Page6 = 6;
	}

	/// <summary>
	/// Consecutive indices from 0 to 6, so they line up with positions in a seven-element sequence,
	/// and a new message would take 7.
	/// </summary>
	public struct Level1_HelpMessageIndex
	{
		public const int FeelingLost = 0;

		public const int IntroVideo = 1;

		public const int PlayEpisode = 2;

		public const int StrikeKing = 3;

		public const int FeedPuppy = 4;

		public const int SocialFeature = 5;

		public const int OffinePlay = 6;
	}
}
