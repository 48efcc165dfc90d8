using System;
using UnityEngine;

/// <summary>
/// Data of a limited time offer.
/// </summary>
public class LimitedTimeOffer
{
  public string ObjectId;

  public DateTime UpdatedAt;

  public string PictureName;

  public string PictureRemoteDownloadUrl;

  public string PurchasePackageId;

  public int Duration;

  public DateTime CalendarStart;

  public DateTime CalendarEnd;

  public LimitedTimeOfferType Type;

  /// <summary>
  /// The picture is kept in a private field and not a public one, so it stays out of the JSON
  /// serialization of this type.
  /// </summary>
  private Texture2D mPicture;

  /// <summary>
  /// Gets the offer picture.
  /// </summary>
  /// <returns>The picture.</returns>
  public Texture2D GetPicture()
  {
    return mPicture;
  }

  /// <summary>
  /// Sets the offer picture.
  /// </summary>
  /// <param name="picture">Picture.</param>
  public void SetPicture(Texture2D picture)
  {
    mPicture = picture;
  }
}
