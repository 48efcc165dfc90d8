/*
 * Tracks named operations that must finish within a time limit. Add starts a TaskManager task that
 * waits and then logs a critical event, and Remove cancels that task when the operation completes
 * first. Tasks are kept in a static dictionary keyed by event name, so at most one timer is
 * tracked per name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TimeoutListener
{
    /// <summary>
    /// Default wait in seconds. FacebookLogin gets 30 and SaveUserProfileToParse gets 20, chosen by
    /// name in StartMonitorTimeoutEvent.
    /// </summary>
    const int mTimeoutSeconds = 10;
    const int mFacebookLoginTimeoutSeconds = 30;
    const int mSaveUserProfileToParseTimoutSeconds = 20;

    static Dictionary<string, TaskManager.TaskState> mTimeoutEventList = new Dictionary<string, TaskManager.TaskState>();

    public static void Add(TimeoutEvent timeoutEvent)
    {
        Add(timeoutEvent.ToString());
    }
    /// <summary>
    /// Add a timeout event name.
    /// </summary>
    /// <param name="timeoutEvent">Timeout event.</param>
    public static void Add(string timeoutEvent)
    {
        TaskManager.TaskState task = TaskManager.CreateTask(StartMonitorTimeoutEvent(timeoutEvent));
        task.Start();

        // Re-adding a name calls Stop on the earlier task and stores the new one, so the timer
        // restarts from zero.
        if (!mTimeoutEventList.ContainsKey(timeoutEvent))
            mTimeoutEventList.Add(timeoutEvent, task);
        else
        {
            mTimeoutEventList[timeoutEvent].Stop();
            mTimeoutEventList[timeoutEvent] = task;
        }
    }

    public static void Remove(TimeoutEvent timeoutEvent)
    {
        Remove(timeoutEvent.ToString());
    }

    /// <summary>
    /// Remove a timeout event name.
    /// </summary>
    /// <param name="timeoutEvent">Timeout event.</param>
    public static void Remove(String timeoutEvent)
    {
        // Unknown or already expired names are ignored.
        if (mTimeoutEventList.ContainsKey(timeoutEvent))
        {
            mTimeoutEventList[timeoutEvent].Stop();
            mTimeoutEventList.Remove(timeoutEvent);
        }
    }

    static IEnumerator StartMonitorTimeoutEvent(string timeoutEvent)
    {
        int timeoutSeconds = mTimeoutSeconds;

        if (timeoutEvent.Equals(TimeoutEvent.FacebookLogin.ToString()))
            timeoutSeconds = mFacebookLoginTimeoutSeconds;
        else if (timeoutEvent.Equals(TimeoutEvent.SaveUserProfileToParse.ToString()))
            timeoutSeconds = mSaveUserProfileToParseTimoutSeconds;

        yield return new WaitForSeconds(timeoutSeconds);

        // The entry is dropped before logging, so a later Remove for this name finds nothing to
        // stop.
        if (mTimeoutEventList.ContainsKey(timeoutEvent))
            mTimeoutEventList.Remove(timeoutEvent);

        Logger.LogGACritical(timeoutEvent + " time out, utcTime: " + DateTime.UtcNow);
    }
}
