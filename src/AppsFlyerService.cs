/*
 * On Start, configures the AppsFlyer SDK with the dev key and app ID, then reports an app launch.
 */
using UnityEngine;

public class AppsFlyerService : MonoBehaviour {
    void Start() {
        AppsFlyer.setAppsFlyerKey(Constants.AppsFlyer.dev_key_id);
        AppsFlyer.setAppID("YOUR_APP_STORE_ID");
        AppsFlyer.trackAppLaunch();
        Debug.Log("Appsflyer service has been registerd successfully.");
    }

    void Update() {
    }
}
