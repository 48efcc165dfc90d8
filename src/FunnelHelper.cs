/*
 * Records funnel analytics events. CreateGAFunnelEvent sends the event id to GAHelper, then writes
 * a BaasBox record to the GA_FunnelEventCollection collection that pairs the event with the
 * current Facebook profile. The nested structs and the column class only hold string constants for
 * event names and field names. The static string fields hold the current value of each event
 * category and start out empty. The component's Start subscribes a static handler to
 * NetworkingHelper's networking events.
 */
using System.Collections.Generic;
using UnityEngine;
using Parse;

public class FunnelHelper : MonoBehaviour
{
  /// <summary>
  /// These structs contain only const members, so they act as named groups of strings and hold no
  /// instance data.
  /// </summary>
  public struct HelpItem
  {
    public const string Tutorial = "Tutorial";
    public const string IntroSlides = "IntroSlides";
  }

  public struct AppPurchaseEntryPoint
  {
    //Game
    public const string UserClick = "UserClick";
    public const string OutofChips = "OutofChips";
    public const string GetMoreChips = "GetMoreChips";

    //Link
    public const string GetSpank = "GetSpank";
    public const string GetBigDog = "GetBigDog";
    public const string SkipEpisode = "SkipEpisode";
  }

  public struct SettngsName
  {
    public const string MusicSwitch = "MusicSwitch";
    public const string SoundSwitch = "SoundSwitch";
  }

  public struct LearnMoreType
  {
    public const string FeelingLost = "Slide1_FeelingLost";
    public const string IntroVideo = "IntroVideo";
    public const string PlayEpisode = "Slide2_PlayEpisode";
    public const string StrikeKing = "Slide3_StrikeKing";
    public const string FeedPuppy = "Slide4_FeedPuppy";
    public const string SocialFeature = "Slide5_SocialFeature";
    public const string OffinePlay = "Slide6_OffinePlay";
  }

  public struct StrikeTypeName
  {
    public const string DuctTape = "DuctTape";
    public const string BigDog = "BigDog";
    public const string Spank = "Spank";
    public const string Ketchup = "Ketchup";
    public const string WaterBucket = "DumpWater";
  }

  public static class T_GA_FunnelEventCollection_Columns
  {
    public static string fbid = "fbid";
    public static string full_name = "full_name";
    public static string gender = "gender";
    public static string pictureUrl = "pictureUrl";
    public static string event_id = "event_id";
  }

  public static string T_GA_FunnelEventCollection = "GA_FunnelEventCollection";

  public static string LearnMore_Type = string.Empty;

  public static string Strike_Type = string.Empty;
  public static string PurchaseEntryPoint_Type = string.Empty;

  public static string PurchaseItem_Type = string.Empty;

  public static string HelpItem_Type = string.Empty;

  public static string Post_Type = string.Empty;


  public static void CreateGAFunnelEvent(string event_id, bool isMainEvent = true)
  {

    //only main event will be recorded
    if (!isMainEvent)
    {
      return;
    }
    // Only ParseException and UnityException are caught and logged; any other exception type
    // reaches the caller. GAHelper runs first, so an exception there skips the BaasBox record.
    try
    {
      GAHelper.NewEvent(event_id);

      //save to baasbox
      var dictionary = new Dictionary<string, object>();
      // ID is stored as is, while the other three profile values fall back to an empty string when
      // null.
      dictionary.Add(T_GA_FunnelEventCollection_Columns.fbid, FacebookUserProfile.ID);
      dictionary.Add(T_GA_FunnelEventCollection_Columns.full_name, FacebookUserProfile.UserFullName ?? string.Empty);
      dictionary.Add(T_GA_FunnelEventCollection_Columns.gender, FacebookUserProfile.Gender ?? string.Empty);
      dictionary.Add(T_GA_FunnelEventCollection_Columns.pictureUrl, FacebookUserProfile.PictureUrl ?? string.Empty);
      dictionary.Add(T_GA_FunnelEventCollection_Columns.event_id, event_id);

      // The record is skipped without a message when no BaasBox helper exists. No callback is
      // passed, so the outcome of the write is not observed.
      if (BaasBoxRestHelper.Instance != null)
      {
        BaasBoxRestHelper.Instance.CreateRecord(T_GA_FunnelEventCollection, dictionary);
      }
    }
    catch (ParseException)
    {
      Debug.LogError("save to parse.com error for funnel event id: " + event_id);
    }
    catch (UnityException)
    {
      Debug.LogError("exeption to save on game analytics or parse.com or baasbox for funnel event id: " + event_id);
    }
  }

  // Use this for initialization
  public void Start()
  {
    // Each Start adds the static handler again, so every active component of this type adds one
    // more call per networking event.
    NetworkingHelper.OnNetworkingEvent += OnFacebookEventFunnel;

  }

  //listen to facebook event for gameanalytic
  public static void OnFacebookEventFunnel(NetworkingEvent networkingEvent)
  {
    switch (networkingEvent)
    {
      case NetworkingEvent.FB_PostFailed:
        break;
      case NetworkingEvent.FB_PostCanceled:
        break;
    }
  }
}
