using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Calls the Graph API through Unity's WWW, using the token stored in
/// FacebookUserProfile.AccessToken.
/// </summary>
public class FacebookRestHelper
{
    const string facebookGraphPath = "https://graph.facebook.com";

    static IEnumerator FacebookGraphEnumerator(string url, Dictionary<string, string> data, Action<FBResult> onUpdated)
    {
        byte[] encodingData = null;
        if (data != null)
        {
            var dataDictionary = new Dictionary<string, string>(data);

            string dataValue = JsonMapper.ToJson(dataDictionary);
            // This uses ASCII encoding, so any non-ASCII character in the JSON becomes '?'.
            encodingData = System.Text.Encoding.ASCII.GetBytes(dataValue);
        }

        // form is never sent; the body comes only from encodingData.
        WWWForm form = new WWWForm();

        Logger.Log("Start the WWW of FacebookGraphEnumerator");
        // With a null body, WWW sends a GET. With a body, it sends a POST.
        WWW putRequest = new WWW(url, encodingData);

        yield return putRequest;
        Logger.Log("End the WWW of FacebookGraphEnumerator");
        FBResult result = new FBResult(putRequest);

        // onUpdated gets the same FBResult on success and on failure, so callers must check
        // result.Error themselves.
        if (putRequest.isDone && putRequest.error == null && putRequest.progress == 1)
        {
            Logger.Log(putRequest.text);

            if (onUpdated != null)
                onUpdated(result);
        }
        else
        {
            Logger.LogError(putRequest.error);

            if (onUpdated != null)
                onUpdated(result);
        }
    }

    /// <summary>
    /// Calls the Facebook Graph API directly.
    /// 
    /// The given url is prefixed with the Graph base Uri unless it already contains it,
    /// and the current access token is appended as a query parameter.
    /// If form data is given, it is sent as a JSON body.
    /// </summary>
    /// <param name="url">Path or full url of the Graph API call.</param>
    /// <param name="data">The form data to be sent with the API.</param>
    /// <param name="onUpdated">The callback to invoke on completion.</param>
    public static void API(string url, Dictionary<string, string> data, Action<FBResult> onUpdated = null)
    {
        Logger.Log("Call FacebookRestHelp.API");
        var fullUrl = url;
        if (!url.Contains(facebookGraphPath))
        {
            fullUrl = facebookGraphPath + url;
        }

        // A url that already has a query string gets the token after "&".
        var tokenParameter = (fullUrl.Contains("?") ? "&" : "?") + "access_token=";
        fullUrl = fullUrl + tokenParameter + FacebookUserProfile.AccessToken;
        // The token is masked in the log by cutting at the last token marker.
        Logger.Log("url: " + fullUrl.Substring(0, fullUrl.LastIndexOf(tokenParameter)) + tokenParameter + "***");

        TaskManager.CreateTask(FacebookGraphEnumerator(fullUrl, data, onUpdated)).Start();
    }
}
