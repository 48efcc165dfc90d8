// Stand-in for UnityEngine.GameObject: name, tag, activity, components, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        /// <summary>A placeholder made by the scene loader: asking it for a missing child or stand-in component makes one.</summary>
        internal bool blank;
        internal bool keepOnLoad;
        /// <summary>An asset (e.g. from a bundle): outside the scene, never active, no lifecycle.</summary>
        internal bool isAsset;

        /// <summary>
        /// Any string can be set as the tag here, unlike Unity, whose tag setter throws for a tag
        /// that is not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            if (!asset)
            {
                EngineLoop.objects.Add(this);
            }
            var t = new Transform();
            t.go = this;
            components.Add(t);
            transform = t;
        }

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return !destroyed && !isAsset && selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value || destroyed)
            {
                return;
            }
            selfActive = value;
            EngineLoop.Refresh(this, !value);
        }

        public static GameObject Find(string name)
        {
            // Only an exact whole-name match is found, while Unity's Find also takes a
            // '/'-separated path through the hierarchy.
            return EngineLoop.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour m && !isAsset)
            {
                EngineLoop.Add(m);
                EngineLoop.Refresh(m);
            }
            return c;
        }

        internal static bool IsStandIn(Type type)
        {
            return type.Namespace == "UnityEngine" || type.IsDefined(typeof(StandInComponentAttribute), true);
        }

        public Component GetComponent(Type type)
        {
            var found = components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
            if (found == null && blank && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && IsStandIn(type))
            {
                found = AddComponent(type);
            }
            return found;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children.ToList())
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var m in components.OfType<MonoBehaviour>().Where(m => !m.destroyed).ToList())
            {
                var method = EngineLoop.FindMethod(m.GetType(), methodName);
                if (method == null)
                {
                    continue;
                }
                received = true;
                var args = method.GetParameters().Length == 0 ? null : new[] { value };
                try
                {
                    method.Invoke(m, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }
    }
}
