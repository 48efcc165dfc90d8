using System.Collections;

/// <summary>
/// Handle for one coroutine run by TaskManager, started at once when autoStart is true.
/// </summary>
public class CoroutineTask
{
    private readonly TaskManager.TaskState mTask;

    public CoroutineTask(IEnumerator coroutine, bool autoStart)
    {
        mTask = TaskManager.CreateTask(coroutine);
        if (autoStart)
        {
            mTask.Start();
        }
    }

    public bool Running
    {
        get { return mTask.Running; }
    }

    public void Stop()
    {
        mTask.Stop();
    }
}
