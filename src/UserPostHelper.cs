/*
 * Puts a new player's Facebook id, full name, gender and picture link under fixed field names in a
 * dictionary. It hands that dictionary to BaasBoxRestHelper to create one record in the
 * GA_NewUserHistory collection.
 */
using System.Collections.Generic;

/// <summary>
/// Analytics record of a new player, in BaasBox collection GA_NewUserHistory.
/// </summary>
public static class UserPostHelper
{
    private const string T_GA_NewUserHistory = "GA_NewUserHistory";

    public static void Create_GA_NewUserHistoryObject(string fbId, string fullName, string gender, string pictureUrl)
    {
        var dictionary = new Dictionary<string, object>();
        dictionary.Add("fbid", fbId);
        dictionary.Add("full_name", fullName);
        dictionary.Add("gender", gender);
        dictionary.Add("pictureUrl", pictureUrl);
        BaasBoxRestHelper.Instance.CreateRecord(T_GA_NewUserHistory, dictionary);
    }
}
