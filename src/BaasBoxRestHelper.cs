using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Creates, queries, updates and deletes documents in BaasBox collections
/// (ServerUrl/api/document/collection[/id]). Requests are built by RestHelper.CreateRequest and
/// run by TaskManager.
/// </summary>
public class BaasBoxRestHelper
{
    /// <summary>
    /// The BaasBox server: environment variable BAASBOX_URL, else the game's own address.
    /// RestHelper uses it too.
    /// </summary>
    public static readonly string ServerUrl = (Environment.GetEnvironmentVariable("BAASBOX_URL") ?? "https://203.0.113.10").TrimEnd('/');

    public static readonly BaasBoxRestHelper Instance = new BaasBoxRestHelper();

    public void CreateRecord(string collection, Dictionary<string, object> data, Action<bool> onDone = null)
    {
        Send(DocumentUrl(collection), data, null, text => onDone?.Invoke(text != null));
    }

    /// <summary>
    /// queryParams is the query string, such as "?where=hwid='...'". onResult gets the answer's
    /// text, or null on failure.
    /// </summary>
    public void QueryRecord(string collection, string queryParams, Action<string> onResult)
    {
        Send(DocumentUrl(collection) + queryParams, null, null, onResult);
    }

    /// <summary>
    /// Replaces the whole document with data.
    /// </summary>
    public void UpdateRecord(string collection, string id, Dictionary<string, object> data, Action<bool> onDone)
    {
        Send(DocumentUrl(collection) + "/" + id, data, "PUT", text => onDone?.Invoke(text != null));
    }

    public void DeleteRecord(string collection, string id, Action<bool> onDone)
    {
        Send(DocumentUrl(collection) + "/" + id, new Dictionary<string, object>(), "DELETE", text => onDone?.Invoke(text != null));
    }

    /// <summary>
    /// The id of the first document in a query answer, {"result":"ok","data":[{"id":...}, ...]}.
    /// </summary>
    public string getRecordId(string response)
    {
        return (string)JsonMapper.ToObject(response)["data"][0]["id"];
    }

    private static string DocumentUrl(string collection)
    {
        return ServerUrl + "/api/document/" + collection;
    }

    private static void Send(string url, Dictionary<string, object> data, string method, Action<string> onDone)
    {
        TaskManager.CreateTask(SendEnumerator(url, data, method, onDone)).Start();
    }

    private static IEnumerator SendEnumerator(string url, Dictionary<string, object> data, string method, Action<string> onDone)
    {
        WWW request = RestHelper.CreateRequest(url, data, method);
        yield return request;
        if (request.error != null)
        {
            Logger.LogError("BaasBox request failed: " + url + ", error: " + request.error);
        }
        if (onDone != null)
        {
            onDone(request.error == null ? request.text : null);
        }
    }
}
