/*
 * Keeps a remote device record keyed by hwid in step with the local device on two backends: a
 * Parse "Device" class and a BaasBox collection named by T_Device. CreateUpdateRemoteDevice starts
 * both writes one after the other and waits for neither. Each write first queries by hwid, then
 * updates the match or creates a new record. DeleteRemoteDevice queries BaasBox the same way and
 * removes the match. Both BaasBox queries pass hwid through EscapeQueryValue, and every write uses
 * the field names held in Columns.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Parse;

public class DeviceHelper
{
	/// <summary>
	/// BaasBox collection name. The Parse path stores under the class name "Device" instead, so the
	/// two backends use different names.
	/// </summary>
	public static string T_Device = "GA_Device";

	public static void CreateUpdateRemoteDevice (string hwid, string hwtoken, string hwtype, string fbid)
	{
		// The Parse call only starts a query and returns, and the BaasBox call is handed a
		// callback. This method therefore never reports whether either write succeeded.
		CreateUpdateRemoteDeviceParse (hwid, hwtoken, hwtype, fbid);
		CreateUpdateRemoteDeviceBaasBox (hwid, hwtoken, hwtype, fbid);
	}

	public static void CreateUpdateRemoteDeviceParse (string hwid, string hwtoken, string hwtype, string fbid)
	{
		ParseObject deviceObject = null;
		if (string.IsNullOrEmpty (hwid)) {
			Debug.Log ("The device id is not valid!");
			return;
		}

		//查询是否存在相同hwid
		var query = ParseObject.GetQuery ("Device").WhereEqualTo (Columns.hwid, hwid);
		// Runs after the query completes. The first matching device is reused, or a new object is
		// made when none match. hwtype gets a platform default only for a new object, so an
		// existing record keeps its stored type when hwtype is empty.
		query.FindAsync ().ContinueWith (t => {
			var devices = t.Result;
			if (devices == null || !devices.GetEnumerator ().MoveNext ()) {
				deviceObject = new ParseObject ("Device");
				
				if (string.IsNullOrEmpty (hwtype)) {
					if (Application.platform == RuntimePlatform.Android) {
						hwtype = "Android";
					} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
						hwtype = "iOS";
					} else {
						hwtype = "Web";
					}
				}
			} else {
				foreach (var device in devices) {
					deviceObject = device;
					Debug.Log ("device: " + deviceObject);
					break;
				}
			}
			
			if (deviceObject == null) {
				Debug.Log ("the device object is null. exception!");
				return;
			}
			
			// Each field is assigned only when its argument is non-empty, so an empty argument
			// leaves the stored value untouched rather than clearing it.
			if (!string.IsNullOrEmpty (hwid)) {
				deviceObject [Columns.hwid] = hwid;
			}
			if (!string.IsNullOrEmpty (hwtoken)) {
				deviceObject [Columns.hwtoken] = hwtoken;
			}
			if (!string.IsNullOrEmpty (hwtype)) {
				deviceObject [Columns.hwtype] = hwtype;
			}
			if (!string.IsNullOrEmpty (fbid)) {
				deviceObject [Columns.fbid] = fbid;
			}

            //upload to data collection server only when some information changed
            if (deviceObject.IsDirty)
            {
                deviceObject.SaveAsync();
            }
		});
	}

    /// <summary>
    /// create update device  (only if necessary) with params
    /// this method will query the server to check that if a device with the specified hwid exists.
    /// </summary>
    /// <param name="hwid">string. must be provided, used to identify which device.</param>
    /// <param name="hwtoken">string.</param>
    /// <param name="hwtype">"Android","iOS" or "WP".</param>
    /// <param name="fbid">string.</param>
	public static void CreateUpdateRemoteDeviceBaasBox (string hwid, string hwtoken, string hwtype, string fbid)
	{
		if (string.IsNullOrEmpty (hwid)) {
			Debug.Log ("The device id is not valid!");
			return;
		}

		// Puts the escaped hwid inside single quotes, e.g. hwid ab'c gives ?where=hwid='ab\'c'.
		var query_params = "?where=hwid='" + EscapeQueryValue (hwid) + "'";
		BaasBoxRestHelper.Instance.QueryRecord (T_Device, query_params, result => {
            var dictionary = new Dictionary<string, object>();

            if (!string.IsNullOrEmpty(hwid))
            {
                dictionary.Add(Columns.hwid, hwid);
            }

            if (!string.IsNullOrEmpty(hwtoken))
            {
                dictionary.Add(Columns.hwtoken, hwtoken);
            }

            // Unlike the Parse path, hwtype is always sent here. It is defaulted from the platform
            // whether the record is new or already exists, so an existing record's type is
            // replaced by that default when hwtype is empty.
            if (string.IsNullOrEmpty(hwtype))
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    hwtype = "Android";
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    hwtype = "iOS";
                }
                else
                {
                    hwtype = "Web";
                }
            }

            dictionary.Add(Columns.hwtype, hwtype);

            if (!string.IsNullOrEmpty(fbid))
            {
                dictionary.Add(Columns.fbid, fbid);
            }

			// A non-empty result that does not contain the text "[]" is taken as a match, and its
			// record id drives an update. Otherwise the same dictionary creates a new record.
			if (!string.IsNullOrEmpty (result) && !result.Contains("[]")) { //需要更新记录
				var record_id = BaasBoxRestHelper.Instance.getRecordId (result);
				Logger.LogVerbose ("Device exist. Start to update Baasbox record. Record id: " + record_id);

				BaasBoxRestHelper.Instance.UpdateRecord (T_Device, record_id, dictionary, updateResult => {
					if (updateResult) {
						Logger.LogVerbose ("Device updated successfully to Baasbox");
					} else {
						Logger.LogError ("Device updated failed to Baasbox");
					}
				});
			} else { //需要新增记录
				Logger.LogVerbose ("Device not exist. Start to create a new device record on Baasbox");
				BaasBoxRestHelper.Instance.CreateRecord (T_Device, dictionary, createResult => {
					if (createResult) {
						Logger.LogVerbose ("Device record created successfully to Baasbox");
					} else {
						Logger.LogError ("Device created failed to Baasbox");
					}
				});
			}
		});
	}

	/// <summary>
	/// Deletes the remote device
	/// 
	/// this method will check whether a device with the specified hwid exists on the server.
	/// if it exists, will delete it from the server.
	/// </summary>
	/// <param name="hwid">Hwid.</param>
	public static void DeleteRemoteDevice (string hwid)
	{
		if (string.IsNullOrEmpty (hwid)) {
			Debug.Log ("The device id is not valid!");
			return;
		}

		var query_params = "?where=hwid='" + EscapeQueryValue (hwid) + "'";
		BaasBoxRestHelper.Instance.QueryRecord (T_Device, query_params, result => {
			// Same match rule as the create/update path. When nothing matches, no request is sent
			// and nothing is logged.
			if (!string.IsNullOrEmpty (result) && !result.Contains("[]")) { 
				var record_id = BaasBoxRestHelper.Instance.getRecordId (result);
				Logger.LogVerbose ("Device exist. Start to delete Baasbox record. Record id: " + record_id);
				BaasBoxRestHelper.Instance.DeleteRecord (T_Device, record_id, deleteResult => {
					if (deleteResult) {
						Logger.LogVerbose ("Device delete successfully from Baasbox");
					} else {
						Logger.LogError ("Device delete failed from Baasbox");
					}
				});
			} 
		});
	}

	private static string EscapeQueryValue (string value)
	{
		// Backslashes are doubled before quotes are escaped. Otherwise the backslash added before
		// a quote would itself be doubled: a'b must become a\'b, not a\\'b.
		return value.Replace ("\\", "\\\\").Replace ("'", "\\'");
	}

	#region some class
	/// <summary>
	/// Field names shared by the Parse object and the BaasBox dictionary, so both backends store
	/// the same keys.
	/// </summary>
	public static class Columns
	{
		public static string hwid = "hwid";
		public static string hwtype = "hwtype"; //Android, iOS, WP
		public static string fbid = "fbid";
		public static string hwtoken = "hwtoken";
	}
	#endregion
}
