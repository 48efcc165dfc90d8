// Stand-in for UnityEngine.Object: names, Unity's "a destroyed object equals null" rule, Destroy, Instantiate, Find.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string mName;
        internal bool destroyed;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public int GetInstanceID()
        {
            // A runtime identity hash, which two live objects can share; Unity's instance IDs are
            // unique to each object.
            return GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            EngineLoop.Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            // allowDestroyingAssets is ignored here; Unity refuses to destroy an asset unless it
            // is true.
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null && go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            }
            else if (go != null)
            {
                go.keepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are searched, so asking for GameObject finds nothing here, while
            // Unity returns the active GameObjects.
            return EngineLoop.objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c))
                .Cast<Object>().ToArray();
        }

        /// <summary>Clones a GameObject (or a component's GameObject) with its children and components;
        /// references inside the copied hierarchy point at the copies, as Unity does.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Only the name is copied, and without (Clone); Unity copies the object's
                // serialized data and appends (Clone) to the name.
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.name = original.name;
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>();
            EngineLoop.holdAwake++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map, null);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            finally
            {
                EngineLoop.holdAwake--;
            }
            EngineLoop.Activate(clone);
            return original is GameObject ? (T)(Object)clone : (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, Transform parent)
        {
            var go = new GameObject(source.name);
            go.selfActive = source.selfActive;
            go.blank = source.blank;
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParentRaw(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = go.AddComponent(c.GetType());
            }
            foreach (var child in source.transform.children.ToList())
            {
                CloneTree(child.gameObject, map, go.transform);
            }
            return go;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).enabledFlag = b.enabledFlag;
            }
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Every declared instance field is copied, private non-serialized ones included;
                // Unity's clone carries only serialized fields.
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out var mapped))
                    {
                        value = mapped;
                    }
                    else if (value is Array array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var m))
                            {
                                copy.SetValue(m, i);
                            }
                        }
                        value = copy;
                    }
                    // Lists and other class instances stay shared with the original here; Unity
                    // gives the clone its own copies.
                    f.SetValue(to, value);
                }
            }
        }
    }

    public class UnityException : Exception
    {
    }

    /// <summary>Put on stand-in component classes (engine and NGUI): a blank object asked for one adds it.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class StandInComponentAttribute : Attribute
    {
    }
}
