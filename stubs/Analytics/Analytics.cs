// Stand-in for GameAnalytics (GA, GA_Error, GA_FacebookSDK), AppsFlyer and the game's Pushwoosh service: record what they are sent.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AnalyticsLog
{
    /// <summary>
    /// Everything the analytics services were sent, oldest first.
    /// </summary>
    public static readonly List<string> Sent = new List<string>();

    /// <summary>
    /// Each stub call here only appends a line to Sent and writes it to the console. Nothing
    /// reaches the GameAnalytics or AppsFlyer servers, which the real SDKs send to.
    /// </summary>
    public static void Record(string message)
    {
        lock (Sent)
        {
            Sent.Add(message);
        }
        Console.WriteLine("[Analytics] " + message);
    }
}

public static class GA
{
    public static readonly GA_API API = new GA_API();
}

public class GA_API
{
    public readonly GA_Design Design = new GA_Design();
    public readonly GA_Business Business = new GA_Business();
    public readonly GA_Error Error = new GA_Error();
}

public class GA_Design
{
    public void NewEvent(string eventName)
    {
        AnalyticsLog.Record("GA design: " + eventName);
    }
}

public class GA_Business
{
    public void NewEvent(string eventName, string currency, int amount)
    {
        AnalyticsLog.Record("GA business: " + eventName + " " + amount + " " + currency);
    }
}

public class GA_Error
{
    public enum SeverityType
    {
        critical
    }

    public void NewErrorEvent(SeverityType severity, string message)
    {
        AnalyticsLog.Record("GA error (" + severity + "): " + message);
    }
}

public static class GA_FacebookSDK
{
    public static void FacebookPayment(FBResult result)
    {
        AnalyticsLog.Record("GA Facebook payment: " + result.Text);
    }
}

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
        AnalyticsLog.Record("AppsFlyer key: " + key);
    }

    public static void setAppID(string appId)
    {
        AnalyticsLog.Record("AppsFlyer app id: " + appId);
    }

    public static void trackAppLaunch()
    {
        AnalyticsLog.Record("AppsFlyer app launch");
    }
}

public static class PushwooshNotificationService
{
    /// <summary>
    /// The push service's id for this device.
    /// </summary>
    public static string hwid
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }
}
