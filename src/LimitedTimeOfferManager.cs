/*
 * Fetches limited time offers from a remote store, chooses one to show, saves it and its picture
 * locally, and hands it to the caller's callback. GetLimitedTimeOffer either replays the cached
 * offer or starts a task that requests every offer, retrying until it succeeds. It picks the
 * first-time deal while fewer than its Duration hours have passed since the user's first-time-deal
 * show time, otherwise the holiday deal inside its calendar window, otherwise the regular deal.
 * The choice is compared with the saved copy by UpdatedAt: a new offer is saved and its picture
 * fetched remotely, while an unchanged offer reuses its local picture file when one exists.
 * StartGetLimitedTimeOffer clears the cache to force a fresh fetch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// Manager for getting limited time limited offer
/// </summary>
public class LimitedTimeOfferManager
{
  /// <summary>
  /// File that DataAccess reads and writes, holding a JSON list of saved offers with at most one
  /// per type.
  /// </summary>
  private const string mFileName = "LimitedTimeOffers.dat";

  /// <summary>
  /// The offer last delivered with its picture loaded. While set, GetLimitedTimeOffer answers
  /// straight from it without any network request.
  /// </summary>
  private static LimitedTimeOffer mLimitedTimeOfferAll;

  private static TaskManager.TaskState mGetLimitedTimeOfferTask;

  /// <summary>
  /// Holds only the most recent callback; each GetLimitedTimeOffer call overwrites it, null
  /// included.
  /// </summary>
  private static Action<LimitedTimeOffer> mOnLimitedTimeOfferGot;

  /// <summary>
  /// Start to get limited time offer again.
  /// </summary>
  public static void StartGetLimitedTimeOffer()
  {
    // Clearing the flag and the cache lets the following GetLimitedTimeOffer call get past both of
    // its early returns and create a new task. That call passes no callback, so any stored
    // callback is dropped.
    mIsGettingOffer = false;

    mLimitedTimeOfferAll = null;

    if (mGetLimitedTimeOfferTask != null)
    {
      mGetLimitedTimeOfferTask.Stop();
    }
    // The finished enumerator cannot run again: a new fetch starts, as on a first call.
    GetLimitedTimeOffer();
  }

  /// <summary>
  /// Set when the enumerator starts and cleared only by StartGetLimitedTimeOffer, so no second task
  /// starts while a fetch is pending or after it stopped without delivering an offer.
  /// </summary>
  private static bool mIsGettingOffer = false;

  /// <summary>
  /// Get limited time offer.
  /// </summary>
  /// <param name="onLimitedTimeOfferGot">Called when limited time offer data get.</param>
  public static void GetLimitedTimeOffer(Action<LimitedTimeOffer> onLimitedTimeOfferGot = null)
  {
    // Stored before the checks, so a caller arriving during a pending fetch still gets the result
    // when it lands, replacing any earlier caller.
    mOnLimitedTimeOfferGot = onLimitedTimeOfferGot;

    if (mLimitedTimeOfferAll != null)
    {
      OnLimitedTimeOfferAllGot(mLimitedTimeOfferAll);
      return;
    }
    
    if (mIsGettingOffer)
    {
      return;
    }

    mGetLimitedTimeOfferTask = TaskManager.CreateTask(GetLimitedTimeOfferEnumerator());
    mGetLimitedTimeOfferTask.Start();
  }

  /// <summary>
  /// Update limited time offer.
  /// </summary>
  /// <returns>The local enumerator.</returns>
  private static IEnumerator GetLimitedTimeOfferEnumerator()
  {
    // All work happens on the first step, before yield break; the result arrives later through the
    // nested callbacks.
    mIsGettingOffer = true;

    GetAllRemoteOffersAsync(
      limitedTimeOfferList =>
      {
        // First throws when no offer has the type, so the remote list must hold all three types.
        LimitedTimeOffer firstTimeOffer = limitedTimeOfferList.First(o => o.Type == LimitedTimeOfferType.FirstTimeDeal);
        LimitedTimeOffer holidayOffer = limitedTimeOfferList.First(o => o.Type == LimitedTimeOfferType.HolidayDeal);
        LimitedTimeOffer regularDealOffer = limitedTimeOfferList.First(o => o.Type == LimitedTimeOfferType.RegularDeal);

        // Example: first-time deal shown 10 hours ago with Duration 24 gives 10 <= 24, so the
        // first-time deal is chosen; at 30 hours the holiday window decides.
        double elapsedHours = (DateTime.UtcNow - LocalUserAccount.GetInstance().FirstTimeDealShowTime).TotalHours;
        if (elapsedHours <= firstTimeOffer.Duration)
        {
          OnRemoteLimitedTimeOfferGot(firstTimeOffer);
        }
        else
        {
          DateTime dateTime = DateTime.UtcNow;
          // Both comparisons are strict, so a time exactly at CalendarStart or CalendarEnd falls
          // through to the regular deal.
          if (dateTime > holidayOffer.CalendarStart && dateTime < holidayOffer.CalendarEnd)
          {
            OnRemoteLimitedTimeOfferGot(holidayOffer);
          }
          else
          {
            OnRemoteLimitedTimeOfferGot(regularDealOffer);
          }
        }
      });

    yield break;
  }

  /// <summary>
  /// Gets all remote offers.
  /// </summary>
  /// <param name="onAllOffersGot">Called when all offers got.</param>
  private static void GetAllRemoteOffersAsync(Action<List<LimitedTimeOffer>> onAllOffersGot)
  {
    GetAllRemoteOffersAsync().ContinueWith(
      t =>
      {
        // The method below calls SetSuccess only when it built a non-empty list, and sets a null
        // result otherwise. Any unsuccessful task here sends a new request straight away, with no
        // delay or limit.
        if (t.IsSuccess)
        {
          if (onAllOffersGot != null)
          {
            onAllOffersGot(t.Result);
          }
        }
        else
        {
          GetAllRemoteOffersAsync(onAllOffersGot);
        }
      });
  }

  /// <summary>
  /// Gets all remote offers async.
  /// </summary>
  /// <returns>All remote offers.</returns>
  private static MyTask<List<LimitedTimeOffer>> GetAllRemoteOffersAsync()
  {
    Logger.Log("GetAllRemoteOffersAsync");
    var taskSource = new MyTaskCompletionSource<List<LimitedTimeOffer>>();
    ParseHelper.GetAllLimitedTimeOffersAsync().ContinueWith(
      t =>
      {
        if (t.IsSuccess && t.Result.Any())
        {
          Logger.LogVerbose("Get LimitedTimeOffers successfully");
          var dataObjects = t.Result;

          var limitedTimeOfferList = new List<LimitedTimeOffer>();
          foreach (var dataObject in dataObjects)
          {
            var type = (LimitedTimeOfferType)GetValue(dataObject, Constants.LimitedTimeOffersTypeKeyName, 1);
            // The picture name comes from the type, for example the type name plus ".png". There
            // is one picture file per type, so a newer offer of the same type reuses that name.
            var limitedTimeOffer = new LimitedTimeOffer
            {
              ObjectId = dataObject.ObjectId,
              UpdatedAt = dataObject.UpdatedAt.Value,
              PictureName = type.ToString() + ".png",
              PictureRemoteDownloadUrl = GetValue(dataObject, "Picture", string.Empty),
              PurchasePackageId = GetValue(dataObject, "PurchasePackageId", string.Empty),
              Duration = GetValue(dataObject, "Duration", 0),
              CalendarStart = GetValue(dataObject, "CalendarStart", new DateTime()),
              CalendarEnd = GetValue(dataObject, "CalendarEnd", new DateTime()),
              Type = type
            };
            limitedTimeOfferList.Add(limitedTimeOffer);
          }

          taskSource.SetSuccess();
          taskSource.SetResult(limitedTimeOfferList);
        }
        else
        {
          Logger.LogError("Get LimitedTimeOffers failed");
          taskSource.SetResult(null);
        }
      });

    return taskSource.Task;
  }

  /// <summary>
  /// Gets the value.
  /// </summary>
  /// <typeparam name="T">Get value type.</typeparam>
  /// <param name="dataObject">Data object.</param>
  /// <param name="key">Key.</param>
  /// <param name="defaultValue">Default value.</param>
  /// <returns>Value of the key.</returns>
  private static T GetValue<T>(DataObject dataObject, string key, T defaultValue)
  {
    // Returns defaultValue when the key is missing. For int, a value whose text parses is written
    // back as a boxed int first, because unboxing a boxed long straight to int would throw; a
    // stored long 48 prints as "48" and becomes int 48. Types other than int are cast as they are
    // stored.
    T result = defaultValue;

    if (dataObject.ContainsKey(key))
    {
      int integerValue;
      if (typeof(T) == typeof(int) && int.TryParse(dataObject[key].ToString(), out integerValue))
      {
        dataObject[key] = integerValue;
      }

      result = (T)dataObject[key];
    }

    return result;
  }

  /// <summary>
  /// Get all limited time offer locally.
  /// </summary>
  /// <returns>All limited time offer.</returns>
  private static List<LimitedTimeOffer> GetOfferListLocally()
  {
    Logger.Log("GetOfferListLocally");
    List<LimitedTimeOffer> limitedTimeOfferList = null;
    var jsonString = DataAccess.Read(mFileName);
    if (!string.IsNullOrEmpty(jsonString))
    {
      try
      {
        // On a parse failure the file is deleted, so the next read starts from an empty list; the
        // method returns null for an unreadable, empty or absent file.
        limitedTimeOfferList = JsonMapper.ToObject<List<LimitedTimeOffer>>(jsonString);
      }
      catch (Exception)
      {
        Logger.LogWarning("Read data " + mFileName + " failed");
        DataAccess.Delete(mFileName);
      }
    }

    return limitedTimeOfferList;
  }

  /// <summary>
  /// Saves the offer data and purchase package consumed state locally.
  /// </summary>
  /// <param name="limitedTimeOffer">Limited time offer.</param>
  private static void SaveOfferLocally(LimitedTimeOffer limitedTimeOffer)
  {
    Logger.Log("SaveOfferLocally");
    var limitedTimeOfferList = GetOfferListLocally();

    if (limitedTimeOfferList != null)
    {
      // Any saved offer of the same type is removed before the new one is added, and the whole
      // list is rewritten.
      limitedTimeOfferList.RemoveAll(offer => offer.Type == limitedTimeOffer.Type);
    }
    else
    {
      limitedTimeOfferList = new List<LimitedTimeOffer>();
    }

    limitedTimeOfferList.Add(limitedTimeOffer);

    DataAccess.Write(mFileName, JsonMapper.ToJson(limitedTimeOfferList));
  }

  /// <summary>
  /// Gets the limited time offer locally.
  /// </summary>
  /// <returns>The limited time offer locally.</returns>
  /// <param name="offerType">Offer type.</param>
  private static LimitedTimeOffer GetLimitedTimeOfferLocally(LimitedTimeOfferType offerType)
  {
    LimitedTimeOffer limitedTimeOffer;
    var limitedTimeOfferList = GetOfferListLocally();
    if (limitedTimeOfferList != null)
    {
      limitedTimeOffer = limitedTimeOfferList.FirstOrDefault(o => o.Type == offerType);
    }
    else
    {
      limitedTimeOffer = null;
    }

    return limitedTimeOffer;
  }

  private static void OnLimitedTimeOfferAllGot(LimitedTimeOffer limitedTimeOffer)
  {
    // The offer is cached before the callback runs. Exceptions from the callback are logged as
    // warnings instead of propagating into the download continuation.
    mLimitedTimeOfferAll = limitedTimeOffer;

    if (mOnLimitedTimeOfferGot != null)
    {
      try
      {
        mOnLimitedTimeOfferGot(limitedTimeOffer);
      }
      catch (Exception ex)
      {
        Logger.LogWarning(ex);
      }
    }
  }

  private static void OnRemoteLimitedTimeOfferGot(LimitedTimeOffer limitedTimeOffer)
  {
    Logger.Log("OnRemoteLimitedTimeOfferGot, offer: " + limitedTimeOffer.Type);
    var localLimitedTimeOffer = GetLimitedTimeOfferLocally(limitedTimeOffer.Type);
    bool isNewOffer;
    if (localLimitedTimeOffer == null)
    {
      isNewOffer = true;
    }
    else
    {
      // Timestamps are compared through their default text form, which has no fractional seconds,
      // so two times that differ only below a second count as the same offer.
      isNewOffer = !localLimitedTimeOffer.UpdatedAt.ToString().Equals(limitedTimeOffer.UpdatedAt.ToString());
    }

    if (isNewOffer)
    {
      SaveOfferLocally(limitedTimeOffer);
    }

    string downloadUrl;
    bool isGetPicLocally;

    // The local picture is used only for an unchanged offer whose file exists; a new offer always
    // downloads from PictureRemoteDownloadUrl.
    if (!isNewOffer && DataAccess.Exists(limitedTimeOffer.PictureName))
    {
      Logger.Log("Download limited time offer picture locally");
      // The save below runs only when this flag is false.
      isGetPicLocally = true;
      downloadUrl = Resource.GetLocalDownloadUrl(limitedTimeOffer.PictureName, Resource.Type.Remote);
    }
    else
    {
      Logger.Log("Download limited time offer picture from remote server");
      isGetPicLocally = false;
      downloadUrl = limitedTimeOffer.PictureRemoteDownloadUrl;	
    }

    // Returning here never calls the callback and never clears mIsGettingOffer, so no new fetch
    // starts until StartGetLimitedTimeOffer.
    if (string.IsNullOrEmpty(downloadUrl))
    {
      Logger.LogError("downloadUrl should NOT be null or empty in OnRemoteLimitedTimeOfferGot");
      return;
    }


    DownloadPicture(downloadUrl, picture =>
                            {
                              limitedTimeOffer.SetPicture(picture);

                              OnLimitedTimeOfferAllGot(limitedTimeOffer);

                              // A picture loaded from local storage is not written back, and the
                              // web player never writes to disk.
                              if (!isGetPicLocally && !Global.IsWebPlayer)
                              {
                                ResourcesManager.SaveResourceToLocalDisk(limitedTimeOffer.PictureName, picture);
                              }
                            });
  }

  private static void DownloadPicture(string downloadUrl, Action<Texture2D> onPictureGot)
  {
    // Retries immediately, without limit, whenever the request fails or yields no texture.
    ResourcesManager.GetPictureAsync(downloadUrl).ContinueWith(
      t =>
      {
        if (!t.IsSuccess || t.Result == null)
        {
          Logger.LogWarning("Get limited time offer picture failed, retry.");
          DownloadPicture(downloadUrl, onPictureGot);
        }
        else
        {
          Logger.LogVerbose("Get limited time offer picture successfully");
          if (onPictureGot != null)
          {
            onPictureGot(t.Result);
          }
        }
      });
  }
}
