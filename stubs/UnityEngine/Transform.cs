// Stand-in for the Unity engine (UnityEngine.Transform): the object tree, local values and
// "a/b/c" path finds. A path that no object holds yet gets a blank child there, as the unwritten
// scene would have held one.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each transform holds a child list and a parent link, and is moved between a parent's list
    /// and Engine's roots when it is re-parented.
    /// </summary>
    public sealed class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        /// <summary>World position: the local positions summed up the tree (no rotation or scale).</summary>
        public Vector3 position
        {
            get
            {
                Vector3 p = localPosition;
                for (Transform t = parentTransform; t != null; t = t.parentTransform)
                {
                    p = new Vector3(p.x + t.localPosition.x, p.y + t.localPosition.y, p.z + t.localPosition.z);
                }
                return p;
            }
            set
            {
                Vector3 o = parentTransform == null ? Vector3.zero : parentTransform.position;
                localPosition = new Vector3(value.x - o.x, value.y - o.y, value.z - o.z);
            }
        }

        public Transform parent { get { return parentTransform; } }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.isAsset) Engine.roots.Add(gameObject);
            // Unlike Unity, keeping the world placement restores only the position; local rotation
            // and scale stay as they were.
            if (worldPositionStays) position = world;
            Engine.Refresh(gameObject);
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = current.Child(part);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(current, false);
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string path) { return Find(path); }

        internal Transform Child(string childName)
        {
            foreach (Transform c in children) if (c.name == childName) return c;
            return null;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
