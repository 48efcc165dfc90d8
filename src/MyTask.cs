using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// The game's promise. MyTaskCompletionSource completes it once; later completions are ignored.
/// Each continuation runs once, at once if the task is already complete. Continuations reached
/// from a thread-pool thread (a Parse SDK callback) are handed to the main thread through
/// ExecuteTimer, because they touch game objects; with no ExecuteTimer yet they run at once.
/// </summary>
public class MyTask<T>
{
    private readonly object mLock = new object();
    private List<Action<MyTask<T>>> mContinuations = new List<Action<MyTask<T>>>();

    public T Result { get; private set; }

    public bool IsCompleted { get; private set; }

    /// <summary>
    /// True only after the source called SetSuccess.
    /// </summary>
    public bool IsSuccess { get; internal set; }

    public Exception Exception { get; internal set; }

    public bool IsFaulted
    {
        get { return Exception != null; }
    }

    /// <summary>
    /// No source cancels, so this is always false.
    /// </summary>
    public bool IsCanceled
    {
        get { return false; }
    }

    public void ContinueWith(Action<MyTask<T>> continuation)
    {
        lock (mLock)
        {
            if (!IsCompleted)
            {
                mContinuations.Add(continuation);
                return;
            }
        }
        Run(continuation);
    }

    internal void Complete(T result)
    {
        List<Action<MyTask<T>>> continuations;
        lock (mLock)
        {
            if (IsCompleted)
            {
                return;
            }
            Result = result;
            IsCompleted = true;
            continuations = mContinuations;
            mContinuations = null;
        }
        foreach (Action<MyTask<T>> continuation in continuations)
        {
            Run(continuation);
        }
    }

    private void Run(Action<MyTask<T>> continuation)
    {
        if (Thread.CurrentThread.IsThreadPoolThread && ExecuteTimer.Instance != null)
        {
            ExecuteTimer.ExecuteInMainThread(() => continuation(this));
        }
        else
        {
            continuation(this);
        }
    }
}
