// Stand-in for the Unity player's frame loop: lifecycle messages, coroutines, Invoke timers, Destroy, LoadLevel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Each frame moves Time.time forward by this fixed step, unlike Unity, where time follows
        /// the real time between frames, so a run gives the same times every time it is played.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        internal class Timer
        {
            public MonoBehaviour owner;
            public string methodName;
            public float due;
            public float repeat;
            public Action action;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> timers = new List<Timer>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly HashSet<Object> dying = new HashSet<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        /// <summary>While above zero, added components wait for Activate before their Awake (scene load, Instantiate).</summary>
        internal static int holdAwake;
        internal static string pendingLevel;
        /// <summary>The project's Script Execution Order (an editor setting): these scripts get Start and the frame's
        /// messages before the others, which keep the order they were added in. SoundManager makes its sources in
        /// Start, and scripts ask it for sounds in theirs (the map's music, MainUI.Start).</summary>
        internal static readonly string[] executionOrder = { "SoundManager" };

        /// <summary>Loads the first scene (as the player does at launch).</summary>
        public static void Start(string firstScene)
        {
            OnMainThread(() => SceneLoader.Load(firstScene));
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                OnMainThread(Frame);
            }
        }

        /// <summary>
        /// Runs the game's code with the frame loop's task scheduler as the current one, so a task
        /// continuation the game adds (ContinueWith) runs at the start of the next frame, on this
        /// thread: runs are repeatable.
        /// </summary>
        private static void OnMainThread(Action action)
        {
            scheduler.loopThread = Thread.CurrentThread;
            new Task(action).RunSynchronously(scheduler);
        }

        private static readonly FrameTaskScheduler scheduler = new FrameTaskScheduler();

        private sealed class FrameTaskScheduler : TaskScheduler
        {
            private readonly Queue<Task> queue = new Queue<Task>();
            public Thread loopThread;

            public void RunQueued()
            {
                for (int n = Count(); n > 0; n--)
                {
                    Task task;
                    lock (queue)
                    {
                        task = queue.Dequeue();
                    }
                    TryExecuteTask(task);
                }
            }

            private int Count()
            {
                lock (queue)
                {
                    return queue.Count;
                }
            }

            protected override void QueueTask(Task task)
            {
                lock (queue)
                {
                    queue.Enqueue(task);
                }
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return loopThread == Thread.CurrentThread && TryExecuteTask(task);
            }

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                lock (queue)
                {
                    return queue.ToArray();
                }
            }
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        }

        /// <summary>Destroys every object (kept ones too), clears the stand-in's state and sets time back to 0.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            timers.Clear();
            pendingDestroy.Clear();
            dying.Clear();
            holdAwake = 0;
            pendingLevel = null;
            SceneLoader.animatorEvents = null;
            Time.frameCount = 0;
            Input.fire1Frame = -1;
            Time.time = 0f;
            // A fixed seed after a reset, so a test plays the same spins each run.
            Random.generator = new System.Random(0);
        }

        /// <summary>
        /// A frame sends Start, Update, LateUpdate and OnGUI but never FixedUpdate, which Unity
        /// calls on its own fixed timestep.
        /// </summary>
        private static void Frame()
        {
            Time.frameCount++;
            Time.time += FrameTime;
            scheduler.RunQueued();
            foreach (var m in behaviours.ToList())
            {
                if (m.live && !m.started && !m.destroyed)
                {
                    m.started = true;
                    CallMagic(m, "Start");
                }
            }
            CallAll("Update");
            foreach (var t in timers.ToList())
            {
                if (!timers.Contains(t) || Time.time < t.due - 1e-4f)
                {
                    continue;
                }
                if (t.owner != null && t.owner.destroyed)
                {
                    timers.Remove(t);
                    continue;
                }
                if (t.repeat >= 0f)
                {
                    t.due += Math.Max(t.repeat, FrameTime);
                }
                else
                {
                    timers.Remove(t);
                }
                t.action();
            }
            foreach (var c in coroutines.ToList())
            {
                if (!c.done && c.Ready)
                {
                    c.Step();
                }
            }
            CallAll("LateUpdate");
            // OnGUI is sent once per frame here, while Unity can call it several times in one
            // frame, once for each GUI event.
            CallAll("OnGUI");
            DestroyPending();
            if (pendingLevel != null)
            {
                var level = pendingLevel;
                pendingLevel = null;
                foreach (var go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
                {
                    DestroyNow(go);
                }
                SceneLoader.Load(level);
                // A Destroy called in the new scene's Awake takes effect before that object's Start, as in Unity.
                DestroyPending();
            }
        }

        private static void DestroyPending()
        {
            foreach (var o in pendingDestroy.ToList())
            {
                DestroyNow(o);
            }
            pendingDestroy.Clear();
        }

        /// <summary>Adds a behaviour after those that come before it or level with it in the execution order.</summary>
        internal static void Add(MonoBehaviour m)
        {
            int at = behaviours.FindIndex(b => Rank(b) > Rank(m));
            behaviours.Insert(at < 0 ? behaviours.Count : at, m);
        }

        private static int Rank(MonoBehaviour m)
        {
            int i = Array.IndexOf(executionOrder, m.GetType().Name);
            return i < 0 ? executionOrder.Length : i;
        }

        private static void CallAll(string message)
        {
            foreach (var m in behaviours.ToList())
            {
                if (m.live && m.started && !m.destroyed)
                {
                    CallMagic(m, message);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found))
            {
                return found;
            }
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            }
            methodCache[(type, name)] = found;
            return found;
        }

        internal static void Call(MonoBehaviour m, MethodInfo method)
        {
            try
            {
                var args = method.GetParameters().Length == 0 ? null : new object[] { null };
                if (method.Invoke(m, args) is IEnumerator routine && !m.destroyed)
                {
                    m.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static void CallMagic(MonoBehaviour m, string message)
        {
            var method = FindMethod(m.GetType(), message);
            if (method != null && method.GetParameters().Length == 0)
            {
                Call(m, method);
            }
        }

        /// <summary>Brings a behaviour's messages in line with its state: Awake once its object is active,
        /// OnEnable/OnDisable as it becomes active and enabled or stops being so.</summary>
        internal static void Refresh(MonoBehaviour m)
        {
            if (holdAwake > 0 || m.destroyed || m.go == null || dying.Contains(m))
            {
                return;
            }
            if (m.go.activeInHierarchy && !m.awoken)
            {
                m.awoken = true;
                CallMagic(m, "Awake");
            }
            bool shouldLive = !m.destroyed && m.go.activeInHierarchy && m.enabledFlag;
            if (shouldLive && !m.live)
            {
                m.live = true;
                CallMagic(m, "OnEnable");
            }
            else if (!shouldLive && m.live)
            {
                m.live = false;
                CallMagic(m, "OnDisable");
            }
        }

        /// <summary>Refreshes every behaviour under go; a deactivated object's coroutines end, as in Unity.</summary>
        internal static void Refresh(GameObject go, bool deactivated)
        {
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
            {
                Refresh(m);
                if (deactivated && !go.activeInHierarchy)
                {
                    foreach (var c in coroutines.Where(c => c.owner == m).ToList())
                    {
                        EndCoroutine(c);
                    }
                }
            }
            foreach (var child in go.transform.children.ToList())
            {
                Refresh(child.gameObject, deactivated);
            }
        }

        internal static void Activate(GameObject go)
        {
            Refresh(go, false);
        }

        internal static void EndCoroutine(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void AddTimer(MonoBehaviour owner, string methodName, float delay, float repeat, Action action)
        {
            timers.Add(new Timer { owner = owner, methodName = methodName, due = Time.time + delay, repeat = repeat, action = action });
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null))
            {
                return;
            }
            if (t > 0f)
            {
                AddTimer(null, null, t, -1f, () => DestroyNow(obj));
            }
            else if (!pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || !dying.Add(obj))
            {
                return;
            }
            try
            {
                if (obj is GameObject go)
                {
                    DestroyTree(go);
                    go.transform.SetParentRaw(null);
                }
                else if (obj is Transform tr)
                {
                    DestroyNow(tr.gameObject);
                }
                else if (obj is Component c)
                {
                    EndComponent(c);
                    c.go.components.Remove(c);
                }
                else
                {
                    obj.destroyed = true;
                }
            }
            finally
            {
                dying.Remove(obj);
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var m in go.components.OfType<MonoBehaviour>().Where(m => m.live).ToList())
            {
                m.live = false;
                CallMagic(m, "OnDisable");
            }
            foreach (var child in go.transform.children.ToList())
            {
                dying.Add(child.gameObject);
                DestroyTree(child.gameObject);
            }
            foreach (var c in go.components.ToList())
            {
                EndComponent(c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void EndComponent(Component c)
        {
            if (c is MonoBehaviour m)
            {
                if (m.live)
                {
                    m.live = false;
                    CallMagic(m, "OnDisable");
                }
                if (m.awoken)
                {
                    CallMagic(m, "OnDestroy");
                }
                m.StopAllCoroutines();
                timers.RemoveAll(t => t.owner == m);
                behaviours.Remove(m);
            }
            c.destroyed = true;
        }
    }
}
