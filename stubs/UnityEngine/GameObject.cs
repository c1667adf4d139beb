// Stand-in for the Unity engine (UnityEngine.GameObject): name, tag, active state, components,
// messages and the scene-wide finds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every object starts with its own Transform attached and, unless it was built while an asset
    /// was being made, is added to Engine's scene roots; activation, new components and messages
    /// are handed on to Engine.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isAsset;
        internal bool persistent;
        private readonly Transform transformValue;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transformValue = new Transform();
            Attach(transformValue);
            isAsset = Engine.assetBuilding > 0;
            if (!isAsset) Engine.roots.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                GameObject g = this;
                while (true)
                {
                    if (!g.activeSelfValue || g.isDestroyed) return false;
                    Transform p = g.transform.parentTransform;
                    if (p == null) return !g.isAsset;
                    g = p.gameObject;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Engine.Refresh(this);
        }

        /// <summary>Like Unity's scene, but an object that lacks a T gets a blank one.</summary>
        public T GetComponent<T>() where T : Component
        {
            T found = FindComponent<T>();
            if (found != null || typeof(T).IsAbstract) return found;
            return AddComponent<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> list = new List<T>();
            Collect(list);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list) where T : Component
        {
            foreach (Component c in components) if (c is T t && !c.isDestroyed) list.Add(t);
            foreach (Transform child in transform.children) child.gameObject.Collect(list);
        }

        /// <summary>The component if the object has one, without adding a blank.</summary>
        public bool TryGetComponent<T>(out T component) where T : Component
        {
            component = FindComponent<T>();
            return component != null;
        }

        internal T FindComponent<T>() where T : Component
        {
            foreach (Component c in components) if (c is T t && !c.isDestroyed) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Added(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            Engine.Register(c);
        }

        /// <summary>Calls the method on every script here, picking the overload that fits the argument.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.Send(this, methodName, value, true) && options == SendMessageOptions.RequireReceiver) NoReceiver(methodName);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            if (!Engine.Send(this, methodName, null, false) && options == SendMessageOptions.RequireReceiver) NoReceiver(methodName);
        }

        private void NoReceiver(string methodName)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            // The result of the send is ignored, so with RequireReceiver nothing is logged when no
            // receiver is found, unlike Unity, which logs an error.
            Engine.Send(this, methodName, null, false);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.BroadcastMessage(methodName, options);
        }

        /// <summary>The first active object of that name in the scene.</summary>
        public static GameObject Find(string name)
        {
            // Names are compared whole, unlike Unity's GameObject.Find, which treats a name
            // containing '/' as a path through the hierarchy.
            foreach (GameObject go in Engine.ActiveObjects()) if (go.name == name) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined simply finds nothing and gives null here, unlike Unity,
            // which throws for an undefined tag.
            foreach (GameObject go in Engine.ActiveObjects()) if (go.tag == tag) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.ActiveObjects()) if (go.tag == tag) list.Add(go);
            return list.ToArray();
        }
    }
}
