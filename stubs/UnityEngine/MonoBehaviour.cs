// Stand-in for UnityEngine.MonoBehaviour and its coroutines (Coroutine, YieldInstruction, WaitForSeconds), Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A running coroutine: a stack of enumerators (nested IEnumerators run to their end first).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;
        internal Func<bool> waitUntil;

        internal bool Ready
        {
            get
            {
                return Time.frameCount >= resumeFrame && Time.time >= resumeTime - 1e-4f && (waitUntil == null || waitUntil());
            }
        }

        /// <summary>Runs the coroutine until its next yield (or its end).</summary>
        internal void Step()
        {
            waitUntil = null;
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    break;
                }
                if (done)
                {
                    break;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                    }
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.done)
                        {
                            continue;
                        }
                        waitUntil = () => other.done;
                        break;
                    case WaitForSeconds wait:
                        resumeTime = Time.time + wait.seconds;
                        resumeFrame = Time.frameCount + 1;
                        break;
                    case WWW www:
                        waitUntil = () => www.isDone;
                        break;
                    default:
                        resumeFrame = Time.frameCount + 1;
                        break;
                }
                return;
            }
            EngineLoop.coroutines.Remove(this);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool live;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Begin(routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = EngineLoop.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            return Begin((IEnumerator)method.Invoke(this, args), methodName);
        }

        private Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, methodName = methodName };
            c.stack.Push(routine);
            EngineLoop.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in EngineLoop.coroutines.Where(c => c.owner == (object)this && c.methodName == methodName).ToList())
            {
                EngineLoop.EndCoroutine(c);
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                EngineLoop.EndCoroutine(routine);
            }
        }

        public void StopAllCoroutines()
        {
            foreach (var c in EngineLoop.coroutines.Where(c => c.owner == (object)this).ToList())
            {
                EngineLoop.EndCoroutine(c);
            }
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddTimer(this, methodName, time, -1f, () => InvokeNamed(methodName));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.AddTimer(this, methodName, time, repeatRate, () => InvokeNamed(methodName));
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.timers.RemoveAll(t => t.owner == (object)this && t.methodName == methodName);
        }

        private void InvokeNamed(string methodName)
        {
            var method = EngineLoop.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            EngineLoop.Call(this, method);
        }
    }
}
