/*
 * Holds the signed-in user's profile, token and friend lists in static fields shared by the whole
 * program. Both helpers' profile calls write these fields, and FacebookRestHelper reads
 * AccessToken for each Graph request. Clear restores every field to its initial value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct FacebookUserProfile
{
    public static string UserFullName = string.Empty;
    public static string UserEmail = string.Empty;
    public static string ID = string.Empty;
    public static string Gender = string.Empty;
    public static string Birthday = string.Empty;
    public static string Location = string.Empty;
    public static string Relationship = string.Empty;
    public static string PictureUrl = string.Empty;
    public static Texture2D PictureTexture2D = null;
    public static string AccessToken = string.Empty;
    /// <summary>
    /// The value default(DateTime) marks an unknown expiry.
    /// </summary>
    public static DateTime AccessTokenExpiresAt = new DateTime();

    public static List<FacebookUserInfo> FriendList = new List<FacebookUserInfo>();
    /// <summary>
    /// Tells callers whether FriendList has been filled yet, so an empty list can be told apart
    /// from one not yet fetched.
    /// </summary>
    public static bool IsFriendListGot = false;

    public static List<FacebookUserInfo> InvitableFriendList = new List<FacebookUserInfo>();
    public static bool IsInvitableFriendListGot = false;

    public static void Clear()
    {
        UserFullName = string.Empty;
        UserEmail = string.Empty;
        ID = string.Empty;
        Gender = string.Empty;
        Birthday = string.Empty;
        Location = string.Empty;
        Relationship = string.Empty;
        PictureUrl = string.Empty;
        AccessToken = string.Empty;
        PictureTexture2D = null;
        AccessTokenExpiresAt = new DateTime();

        // Fresh lists replace the old ones, so a caller still holding a previous list keeps its
        // old contents.
        FriendList = new List<FacebookUserInfo>();
        IsFriendListGot = false;

        InvitableFriendList = new List<FacebookUserInfo>();
        IsInvitableFriendListGot = false;
    }
}
