/*
 * Keeps two remote telemetry records, one for scene timings and one for asset downloads, each
 * keyed by a GUID made when the object wakes. A single persistent instance creates both records in
 * Start. After that, Update writes a set of fields whenever the scene changes to or from
 * "Loading", and a coroutine rewrites the current scene's end time and elapsed seconds once a
 * second. Every write goes through UpdateRestRecord, which starts UpdateRestRecordEnumerator on
 * the main thread; that coroutine adds identity fields, serializes the data to JSON and sends it.
 * Field names get numeric suffixes from AddSuffix, so repeated visits to one scene land in
 * separate fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Parse;
using LitJson;

public class RestHelper : MonoBehaviour
{
	private static readonly string mSceneLoadingPostUrl = BaasBoxRestHelper.ServerUrl + "/api/document/sceneloading";
	/// <summary>
	/// All scene-record writes go to this URL, and mAssetBundlePutUrl plays the same role for the
	/// download record; the id sent in the body picks the record.
	/// </summary>
	private static readonly string mSceneLoadingPutUrl = BaasBoxRestHelper.ServerUrl + "/api/plugin/example.sceneloading";
	private static readonly string mAssetBundlePostUrl = BaasBoxRestHelper.ServerUrl + "/api/document/downloadassets";
	private static readonly string mAssetBundlePutUrl = BaasBoxRestHelper.ServerUrl + "/api/plugin/example.download";

	public static RestHelper Instance = null;
	public string SceneLoadingRecordUuid; 
	private Scene mCurrentRecordScene;
	private DateTime mCurrentSceneStartTime;
	/// <summary>
	/// Maps each unsuffixed field name to the suffix number it will use next, starting at 1.
	/// </summary>
	private Dictionary<string, int> mSceneLoadingRecordUpdatedList ;

	private string AssetBundleRecordUuid;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad (this.gameObject);
		}
		else
		{
			Destroy(this.transform.gameObject);
		}
		// Each launch gets fresh ids, so each run writes its own pair of records.
		SceneLoadingRecordUuid = Guid.NewGuid ().ToString ();
		AssetBundleRecordUuid = Guid.NewGuid ().ToString ();
	}

	// Use this for initialization
	void Start () {


		// This must exist before Update or the coroutine calls AddSuffix, which reads it.
		mSceneLoadingRecordUpdatedList = new Dictionary<string, int> ();
		Dictionary<string, object> dictionary = new Dictionary<string, object> ();
		// Each record stores the other's id so the two can be joined. IsParseLogined starts false
		// here, and the enumerator only adds true when the key is absent.
		dictionary.Add ("Init_StartAt", RestHelper.GetUtcTime ());
		dictionary.Add ("AssetBundleRecordUuid", AssetBundleRecordUuid);
		dictionary.Add ("IsParseLogined", false);
		CreateRestRecord (this.SceneLoadingRecordUuid, mSceneLoadingPutUrl, dictionary);
		dictionary = new Dictionary<string, object> ();
		dictionary.Add("SceneLoadingRecordUuid",SceneLoadingRecordUuid);
		CreateRestRecord (this.AssetBundleRecordUuid, mAssetBundlePutUrl, dictionary);
        
		this.mCurrentRecordScene = SceneManager.CurrentScene;
		this.mCurrentSceneStartTime = DateTime.Now;
		StartCoroutine (UpdateSceneLoadingEndRecordTask ());


	}



	void Update()
	{
		// Only two transitions write anything: any scene into "Loading", and "Loading" into the
		// next scene. Other changes just reset the tracked scene and timer below.
		if (!this.mCurrentRecordScene.SceneName.Equals (SceneManager.CurrentScene.SceneName)) {
			Dictionary<string, object> dictionary = new Dictionary<string, object> ();
			string sceneLoadingEndKey; 
			// Example: leaving "Menu" for Loading with target "Game" writes Menu_EndAt_1,
			// Menu_SpentTime_1 and Menu_Game_StartAt_1. It also moves each counter to 2, so the
			// next visit to Menu writes _2 fields.
			if (SceneManager.CurrentScene.SceneName.Equals ("Loading")) {		
				sceneLoadingEndKey = this.mCurrentRecordScene.SceneName;
                 
				dictionary.Add(AddSuffix(sceneLoadingEndKey + "_EndAt"),RestHelper.GetUtcTime ());
				dictionary.Add(AddSuffix(sceneLoadingEndKey + "_SpentTime"),(DateTime.Now - this.mCurrentSceneStartTime).TotalSeconds);

				var loadingKey = this.mCurrentRecordScene.SceneName + "_" + SceneManager.TargetScene.SceneName;
				dictionary.Add(AddSuffix(loadingKey + "_StartAt", true),RestHelper.GetUtcTime ());

				this.UpdateRestRecord (this.SceneLoadingRecordUuid, mSceneLoadingPutUrl, dictionary, null);
			} else if (this.mCurrentRecordScene.SceneName.Equals ("Loading")) {
				// This key is built the same way as in UpdateSceneLoadingEndRecordTask, so this
				// final write overwrites the same suffixed field the coroutine was refreshing.
				var currentSceneKey = SceneManager.PreviousScene.SceneName + "_" + SceneManager.TargetScene.SceneName;
				dictionary.Add(AddSuffix(currentSceneKey + "_EndAt"),RestHelper.GetUtcTime ());
				dictionary.Add( AddSuffix(currentSceneKey + "_SpentTime"),(DateTime.Now - this.mCurrentSceneStartTime).TotalSeconds);

				var scenekey = SceneManager.CurrentScene.SceneName;
				dictionary.Add(AddSuffix(scenekey + "_StartAt"), RestHelper.GetUtcTime ());
				this.UpdateRestRecord (this.SceneLoadingRecordUuid, mSceneLoadingPutUrl, dictionary, null);
			}
			this.mCurrentRecordScene = SceneManager.CurrentScene;
			this.mCurrentSceneStartTime = DateTime.Now;
		}
	}

	/// <summary>
	/// Returns keyName plus "_" and its current counter, adding the counter at 1 if it is new. With
	/// increase false the counter stays put, so repeated calls return the same name. With increase
	/// true the next call gets the next number, for example "Menu_EndAt_1" and then "Menu_EndAt_2".
	/// </summary>
	private string AddSuffix(string keyName, bool increase = true)
	{
		var loadingKeyIndex = 1;
		if (this.mSceneLoadingRecordUpdatedList.ContainsKey (keyName)) {
			loadingKeyIndex = this.mSceneLoadingRecordUpdatedList [keyName];
		} else {
			this.mSceneLoadingRecordUpdatedList.Add (keyName, loadingKeyIndex);
		}
		var newKeyName = keyName + "_" + loadingKeyIndex;
		if (increase) {
			this.mSceneLoadingRecordUpdatedList[keyName] = loadingKeyIndex + 1;
		}
		return newKeyName;

	}



	/// <summary>
	/// This will update scene loading spent end time,which is especially for kissing app as it will usually stop at main scene.
	/// so, the stoptimer will never get chance called before terminated if user is playing kissing.
	/// </summary>
	/// <returns>The scene loading end record task.</returns>
	private IEnumerator UpdateSceneLoadingEndRecordTask()
	{
		while (true) {
			yield return new WaitForSeconds (1);
			var isLoadingScene = this.mCurrentRecordScene.SceneName.Equals ("Loading");
			var keyName = isLoadingScene ? SceneManager.PreviousScene.SceneName + "_" + SceneManager.TargetScene.SceneName : this.mCurrentRecordScene.SceneName;		
			var updateData = new Dictionary<string, object> ();
			// Passing false keeps the suffix fixed, so each tick overwrites the same EndAt and
			// SpentTime fields until Update closes them with an increasing call.
			updateData.Add (this.AddSuffix (keyName + "_EndAt",false), RestHelper.GetUtcTime ());
			updateData.Add (this.AddSuffix (keyName + "_SpentTime",false), (DateTime.Now - this.mCurrentSceneStartTime).TotalSeconds);
			if (isLoadingScene && Global.IsWebPlayer) {
				// Progress runs from 0 to 1 and is stored as a truncated percent, so 0.456 becomes
				// 45. This key has no suffix, so later loads overwrite it.
				var progress = Application.GetStreamProgressForLevel (SceneManager.TargetScene.SceneName);
				progress *= 100;
				updateData.Add (keyName + "_Progress", (int)(progress));
			}
			this.UpdateRestRecord (this.SceneLoadingRecordUuid, mSceneLoadingPutUrl, updateData, null);
		}
	}

	private IEnumerator UpdateRestRecordEnumerator(string id, string url, Dictionary<string, object> data, Action<bool> onUpdated)
	{
		// Copying leaves the caller's dictionary untouched. Dictionary.Add throws if data already
		// holds "id", "fbname", "fbid", "ParseUserName" or "GAVersion".
		Dictionary<string, object> dataDictionary = new Dictionary<string, object> (data);
		dataDictionary.Add("id", id);
		dataDictionary.Add ("fbname",FacebookUserProfile.UserFullName == null ? string.Empty : FacebookUserProfile.UserFullName);
		dataDictionary.Add ("fbid",FacebookUserProfile.ID == null ? string.Empty : FacebookUserProfile.ID);
		if (User.IsLogined) {
			dataDictionary.Add("ParseUserName",LocalUserAccount.GetInstance().username == null ? string.Empty : LocalUserAccount.GetInstance().username);
			// The ContainsKey check avoids a duplicate-key exception when the caller supplied
			// IsParseLogined, as Start does with false.
			if (!string.IsNullOrEmpty (LocalUserAccount.GetInstance().username) && !dataDictionary.ContainsKey ("IsParseLogined")) {
				dataDictionary.Add ("IsParseLogined", true);
			}
		}
		if (!string.IsNullOrEmpty (Global.GA_Version)) {
			dataDictionary.Add ("GAVersion", Global.GA_Version);
		}
        
		WWW putRequest = CreateRequest (url, dataDictionary);

		yield return putRequest;

		// Success needs no error and full progress. Any other outcome logs the error together with
		// the JSON payload and reports false.
		if (putRequest.isDone && putRequest.error == null && putRequest.progress == 1) {
			if (onUpdated != null) {
				onUpdated (true);
			}
		} else {
			Logger.LogError (putRequest.error + ":" + JsonMapper.ToJson(dataDictionary));
			if (onUpdated != null) {
				onUpdated (false);
			}
		}
		yield break;
	}

	/// <summary>
	/// Starts a request to the BaasBox server with its JSON headers. Null data sends a GET; other
	/// data is the body of a POST. WWW cannot PUT or DELETE, so a method given here is named in
	/// an X-HTTP-Method-Override header of the POST.
	/// </summary>
	public static WWW CreateRequest(string url, Dictionary<string, object> data, string method = null)
	{
		// Encoding.ASCII turns any non-ASCII character in the JSON, such as in a user name, into
		// '?'.
		byte[] encodingData = data == null ? null : System.Text.Encoding.ASCII.GetBytes (JsonMapper.ToJson (data));
		WWWForm form = new WWWForm ();
		// The headers of a fresh form serve as the starting set, and the JSON headers are layered
		// on top.
		Dictionary<string, string> headers = form.headers;
		headers ["Content-Type"] = "application/json";
		headers ["X-BAASBOX-APPCODE"] = "YOUR_APP_CODE";
		headers ["Authorization"] = "Basic YOUR_CREDENTIALS";
		if (method != null) {
			headers ["X-HTTP-Method-Override"] = method;
		}
		return new WWW (url, encodingData, headers);
	}

	/// <summary>
	/// Pads to two digits: 7 gives "07" and 12 stays "12".
	/// </summary>
	private static string AddZeroPrefix(int number)
	{
		var isLessTen = number < 10;
		var prefix = isLessTen ? "0" : string.Empty;
		return prefix + number;
	}

	public static string GetUtcTime()
	{
		DateTime sTime = DateTime.UtcNow;

		// Builds a UTC stamp in year-month-dayThh:mm:ssZ form, with every part after the year
		// padded to two digits.
		return string.Format ("{0}-{1}-{2}T{3}:{4}:{5}Z", sTime.Year, RestHelper.AddZeroPrefix (sTime.Month), RestHelper.AddZeroPrefix (sTime.Day), RestHelper.AddZeroPrefix (sTime.Hour), RestHelper.AddZeroPrefix (sTime.Minute), RestHelper.AddZeroPrefix (sTime.Second));
	}


	/// <summary>
	/// Creates the rest record, which is especially for user login
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="url">URL.</param>
	/// <param name="data">Data.</param>
	public void CreateRestRecord(string id, string url, Dictionary<string, object> data)
	{
		// Dictionary.Add throws if data already holds Platform or BaasboxCreatedAt.
		var postData = new Dictionary<string, object> (data);
		postData.Add ("Platform", Constants.GetPlatform ());
		postData.Add ("BaasboxCreatedAt", RestHelper.GetUtcTime ());
		this.UpdateRestRecord (id, url, postData, null);
	}

	public void UpdateLoadingSceneRestRecord(Dictionary<string, object> data, Action<bool> onUpdated = null)
	{		
		this.UpdateRestRecord (this.SceneLoadingRecordUuid, RestHelper.mSceneLoadingPutUrl, data, onUpdated);
	}

	public void UpdateLoadingSceneUserInfo()
	{
		// An empty dictionary means only the identity fields added by UpdateRestRecordEnumerator
		// get written.
		this.UpdateRestRecord (this.SceneLoadingRecordUuid, RestHelper.mSceneLoadingPutUrl, new Dictionary<string, object>(), null);
	}

	public void UpdateLoadingSceneRestRecord(string key, object value, Action<bool> onUpdated = null)
	{		
		Dictionary<string, object> data = new Dictionary<string, object> ();
		data.Add(key,value);
		this.UpdateRestRecord (this.SceneLoadingRecordUuid, RestHelper.mSceneLoadingPutUrl, data, onUpdated);
	}

	public void UpdateAssetBundleRestRecord(Dictionary<string, object> data, Action<bool> onUpdated)
	{		
		this.UpdateRestRecord (this.AssetBundleRecordUuid, RestHelper.mAssetBundlePutUrl, data, onUpdated);
	}

	//data is key value pairs
	//id is the record need to be updated id
	// because it is non thread calling, thus it need to transfer it to main thread for executing
	private void UpdateRestRecord(string id, string url, Dictionary<string, object> data, Action<bool> onUpdated)
	{
		// In the editor nothing is sent, and onUpdated is never called.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
			return;
		} else {		
			ExecuteTimer.ExecuteInMainThread (() =>
				{			                
					// The coroutine is started inside the main-thread callback, so the request is
					// created and awaited there.
					this.StartCoroutine (this.UpdateRestRecordEnumerator (id, url, data, onUpdated));
				});
		}
	}
}
