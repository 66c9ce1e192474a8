/*
 * Wraps the AppsFlyer SDK as a singleton. Start sets the key and app id, then initialises the SDK
 * with a callback object name, and SendFirstAppStartEvent sends an af_first_game rich event. The
 * DisableAppsFlyerSDK inspector flag turns both into no-ops.
 */
using System.Collections.Generic;
using UnityEngine;

public class internalAppsFlyerSDKController : MonoBehaviour
{
#region VARS

    public static internalAppsFlyerSDKController current;

    [SerializeField] bool DisableAppsFlyerSDK;

#endregion

    void Awake()
    {
        current = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        //===================APPSFLYER======================================
        if (DisableAppsFlyerSDK == true) { return; }

        AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID"); 

        // The second argument names the GameObject that receives the SDK's callbacks.
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
    }

    //called directly after user does first app use
    public void SendFirstAppStartEvent()
    {
        if (DisableAppsFlyerSDK == true) { return; }

        Dictionary<string, string> EventValues = new Dictionary<string, string>();
        // The event's only value uses its own name as both key and value.
        EventValues.Add("af_first_game", "af_first_game");
    
        AppsFlyer.trackRichEvent ("af_first_game", EventValues);
    }
}
