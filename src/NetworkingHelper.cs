/*
 * Passes networking events to subscribers on the main thread, logging each at a level picked from
 * its name. Every subscriber is called on its own, so one that throws is logged and the rest still
 * run.
 */
using System;
using System.Linq;

public static class NetworkingHelper
{
    public delegate void OnNetworkingEventDelegate(NetworkingEvent networkingEvent);

    public static event OnNetworkingEventDelegate OnNetworkingEvent;

    public static void InvokeNetworkingEvent(NetworkingEvent networkingEvent)
    {
        // The log level comes from the event's name: names containing "Success" log verbose, names
        // containing "Failed" log as errors, and the rest log normally.
        if (networkingEvent.ToString().Contains("Success"))
        {
            Logger.LogVerbose("InvokeNetworkingEvent: " + networkingEvent.ToString());
        }
        else if (networkingEvent.ToString().Contains("Failed"))
        {
            Logger.LogError("InvokeNetworkingEvent: " + networkingEvent.ToString());
        }
        else
        {
            Logger.Log("InvokeNetworkingEvent: " + networkingEvent.ToString());
        }

        // With no subscribers nothing is queued for the main thread.
        if (OnNetworkingEvent != null)
        {
            ExecuteTimer.ExecuteInMainThread(() =>
            {
                // Calling each delegate separately lets a throwing handler be caught without
                // skipping those after it.
                foreach (var @delegate in OnNetworkingEvent.GetInvocationList())
                {
                    try
                    {
                        ((OnNetworkingEventDelegate)@delegate)(networkingEvent);
                    }
                    catch (Exception e)
                    {
                        Logger.LogWarning(e);
                    }
                }
            });
        }
    }
}
