/*
 * Holds one user's ID, full name and picture URL given at construction, plus a Picture texture
 * assigned separately.
 */
using UnityEngine;

public class FacebookUserInfo {

    public FacebookUserInfo(string userId, string userFullName, string pictureUrl)
    {
        UserID = userId;
        UserFullName = userFullName;
        PictureUrl = pictureUrl;
    }

    public string UserID { get; set; }
    public string UserFullName { get; set; }
    public string PictureUrl { get; set; }
    public Texture2D Picture;
}
