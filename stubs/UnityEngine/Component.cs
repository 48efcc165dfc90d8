// Stand-in for UnityEngine's Component, Behaviour and Transform (hierarchy; positions as plain values).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go?.transform; }
        }

        public override string name
        {
            get { return go != null ? go.name : base.name; }
            set
            {
                if (go != null)
                {
                    go.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            go.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                if (this is MonoBehaviour m)
                {
                    EngineLoop.Refresh(m);
                }
            }
        }
    }

    public class Transform : Component, IEnumerable<Transform>
    {
        private Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // World position is the parent's world position plus the local position, leaving out
            // the parents' rotation and scale, unlike Unity, which transforms the local position
            // through the parent's full rotation and scale.
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        public Quaternion rotation
        {
            // World rotation is just the local rotation here, whatever the parents' rotations are,
            // unlike Unity, which combines each parent's rotation with it.
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }

        internal void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            bool wasActive = go.activeInHierarchy;
            SetParentRaw(newParent);
            if (worldPositionStays)
            {
                position = world;
            }
            if (wasActive != go.activeInHierarchy)
            {
                EngineLoop.Refresh(go, wasActive);
            }
        }

        internal void SetParentRaw(Transform newParent)
        {
            mParent?.children.Remove(this);
            mParent = newParent;
            newParent?.children.Add(this);
        }

        public Transform root
        {
            get { return mParent == null ? this : mParent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>Finds a child by name or by a "a/b" path. On a blank object a missing child is made blank.</summary>
        public Transform Find(string name)
        {
            var current = this;
            foreach (var part in name.Split('/'))
            {
                var next = current.children.FirstOrDefault(c => !c.destroyed && c.name == part);
                if (next == null && current.go.blank)
                {
                    var child = new GameObject(part) { blank = true };
                    child.transform.SetParent(current, false);
                    next = child.transform;
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public IEnumerator<Transform> GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
