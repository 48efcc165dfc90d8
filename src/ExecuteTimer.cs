/*
 * Runs callbacks on Unity's main thread. Other threads add actions to a shared list under a lock,
 * and each Update copies and clears that list, then invokes the copies. Coroutines on the same
 * persistent instance run an action after a delay or on the next frame. The first instance's Awake
 * must have run before any static call, since those calls go through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExecuteTimer : MonoBehaviour
{
	private static ExecuteTimer mInstance;

	/// <summary>
	/// The surviving instance.
	/// </summary>
	public static ExecuteTimer Instance
	{
		get { return mInstance; }
	}

	private List<Action> mMainThreadQueue;

	private void Awake()
	{
		// The first instance survives scene loads, and any later duplicate destroys its own game
		// object.
		if (mInstance == null)
		{
			mInstance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
		else
		{
			UnityEngine.Object.Destroy(base.transform.gameObject);
		}
		mMainThreadQueue = new List<Action>();
	}

	private void Start()
	{
	}

	private void Update()
	{
		List<Action> list = null;
		lock (mMainThreadQueue)
		{
			// Actions run from a copy outside the lock, so an action can enqueue more work without
			// changing the list being enumerated; that work runs on the next frame.
			list = new List<Action>(mMainThreadQueue);
			mMainThreadQueue.Clear();
		}
		if (!list.Any())
		{
			return;
		}
		foreach (Action item in list)
		{
			item?.Invoke();
		}
		list.Clear();
	}

	public static void ExecuteInMainThread(Action action)
	{
		if (action != null)
		{
			lock (mInstance.mMainThreadQueue)
			{
				mInstance.mMainThreadQueue.Add(action);
			}
		}
	}

	public static void ExecuteAfterSeconds(float seconds, Action action)
	{
		mInstance.StartCoroutine(seconds, action);
	}

	public static void ExecuteForNextUpdate(Action action)
	{
		mInstance.StartCoroutine(null, action);
	}

	public static void StopAll()
	{
		if (mInstance != null)
		{
			try
			{
				mInstance.StopAllCoroutines();
			}
			catch (Exception)
			{
			}
		}
	}

	private void StartCoroutine(float? seconds, Action action)
	{
		StartCoroutine(WaitForSeconds(seconds, action));
	}

	private IEnumerator WaitForSeconds(float? seconds, Action action)
	{
		if (seconds.HasValue)
		{
			// WaitForSeconds uses scaled time, so Time.timeScale stretches the delay; StopAll
			// cancels pending delays but leaves the main-thread queue untouched.
			yield return new WaitForSeconds(seconds.Value);
		}
		else
		{
			yield return null;
		}
		action?.Invoke();
	}
}
