using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that is no MonoBehaviour. They run on an object of its own, kept across
/// scene loads, so ExecuteTimer.StopAll at a scene change leaves them running.
/// </summary>
public class TaskManager
{
    /// <summary>
    /// One coroutine. Stop ends it at its next yield. Start after Stop goes on from where the
    /// enumerator stopped; an enumerator that has finished does nothing more.
    /// </summary>
    public class TaskState
    {
        private readonly IEnumerator mCoroutine;
        private int mRun;

        public TaskState(IEnumerator coroutine)
        {
            mCoroutine = coroutine;
        }

        public bool Running { get; private set; }

        public void Start()
        {
            if (Running)
            {
                return;
            }
            Running = true;
            mRun++;
            Host.StartCoroutine(CallWrapper(mRun));
        }

        public void Stop()
        {
            Running = false;
            mRun++;
        }

        private IEnumerator CallWrapper(int run)
        {
            // A wrapper whose run was stopped, or replaced by a later Start, ends at once.
            while (run == mRun && mCoroutine.MoveNext())
            {
                yield return mCoroutine.Current;
            }
            if (run == mRun)
            {
                Running = false;
            }
        }
    }

    private class Runner : MonoBehaviour
    {
    }

    private static Runner mHost;

    private static MonoBehaviour Host
    {
        get
        {
            if (mHost == null)
            {
                mHost = new GameObject("TaskManager").AddComponent<Runner>();
                Object.DontDestroyOnLoad(mHost.gameObject);
            }
            return mHost;
        }
    }

    public static TaskState CreateTask(IEnumerator coroutine)
    {
        return new TaskState(coroutine);
    }
}
