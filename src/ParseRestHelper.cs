using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using LitJson;

public class ParseRestHelper {
	public static ParseRestHelper Instance;
	public static string classURL = "https://api.parse.com/1/classes";
	public static string userURL = "https://api.parse.com/1/users";
    public static string meURL = "https://api.parse.com/1/users/me";

    /// <summary>
    /// App Id
    /// </summary>
    private static string appId = "YOUR_PARSE_APP_ID";

    /// <summary>
    /// REST API Key
    /// </summary>
	private const string restApiKey = "YOUR_PARSE_REST_API_KEY";

	/// <summary>
	/// Every request goes to this one cloud function. The real url and method travel in the body as
	/// RestUrl and RestMethod.
	/// </summary>
	private static string cloudPath = "https://api.parse.com/1/functions/RestAPI";

	#region Parse REST API
	/// <summary>
	/// Forwards Parse REST requests to Parse.com
	/// </summary>
	/// <returns>The parse REST API enumerator.</returns>
	/// <param name="url">URL.</param>
	/// <param name="data">Data.</param>
	/// <param name="method">Method.</param>
	/// <param name="onUpdated">On updated.</param>
	private static IEnumerator ParseRestAPIEnumerator(string url, Dictionary<string, object> data, string method, Action<string> onUpdated = null) {
		byte[] encodingData = null;

		// A request with no data of its own still sends its method and url.
		data = data ?? new Dictionary<string, object>();
        // Always true after the null coalescing above.
        if(data != null) {
			// Attach REST functions to the data.
			Dictionary<string, object> dataDictionary = new Dictionary<string, object>(data);
			// A copy is used, so the caller's dictionary is not changed. Add throws if the caller
			// already supplied RestMethod or RestUrl.
			dataDictionary.Add("RestMethod", method);
			dataDictionary.Add("RestUrl", url);
			// Here we don't care about the array & dictionary order.
			// So we can safely use JsonMapper.ToJson.
			string dataValue = JsonMapper.ToJson(dataDictionary);
			// ASCII encoding turns any non-ASCII character that reaches this point into '?'.
			encodingData = Encoding.ASCII.GetBytes (dataValue);
		}
		WWWForm form = new WWWForm();
		var headers = form.headers;
		// REST API header
		headers.Add("X-Parse-Application-Id", appId);
		headers.Add("X-Parse-REST-API-KEY", restApiKey);
		// The indexer replaces the content type the form set by default.
		headers["Content-Type"] = "application/json";
        Logger.Log("Start the WWW of ParseRestAPIEnumerator");
        WWW cloudRequest = new WWW(cloudPath, encodingData, headers);
		yield return cloudRequest;
		Logger.Log("End the WWW of ParseRestAPIEnumerator");
		string result = cloudRequest.text;
		string error = cloudRequest.error;
		// Success needs a finished request, no error and full progress. Anything else answers the
		// callback with null.
		if ( cloudRequest.isDone && cloudRequest.error == null && cloudRequest.progress == 1) {
			Logger.Log (result);
			if(onUpdated != null) {
				onUpdated(result);
			}
		} else {
			if(!string.IsNullOrEmpty(error)) {
				Logger.LogError(error);
			}
			// A failed request answers null, which the callers take for a failure.
			if(onUpdated != null) {
				onUpdated(null);
			}
		}
        // Disposed only after the callback has run.
        cloudRequest.Dispose();
        cloudRequest = null;
	}
	/// <summary>
	/// Call the Parse REST API.
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="data">Data.</param>
	/// <param name="method">Method.</param>
	/// <param name="onUpdated">On updated.</param>
	public static void CallParseRestAPI(string url, Dictionary<string, object> data, string method, Action<string> onUpdated = null) {
        Logger.Log("CallParseRestAPI");

        // Runs as a coroutine task, so the callback fires once the request completes.
        TaskManager.CreateTask(ParseRestAPIEnumerator(url, data, method, onUpdated)).Start();
    }
	#endregion Parse REST API

}
