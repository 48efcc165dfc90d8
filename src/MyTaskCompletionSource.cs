using System;

/// <summary>
/// Producer side of MyTask. SetResult completes the task; SetSuccess and SetException only mark it,
/// so a producer calls them before SetResult.
/// </summary>
public class MyTaskCompletionSource<T>
{
    private readonly MyTask<T> mTask = new MyTask<T>();

    public MyTask<T> Task
    {
        get { return mTask; }
    }

    public void SetResult(T result)
    {
        mTask.Complete(result);
    }

    public void SetSuccess()
    {
        mTask.IsSuccess = true;
    }

    public void SetException(Exception exception)
    {
        mTask.Exception = exception;
    }
}
