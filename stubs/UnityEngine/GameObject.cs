// Stand-in for Unity: a plain replacement of UnityEngine.GameObject (not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal SceneData sceneData;  // for roots; children belong to their root's scene
        internal bool isPrefab;
        Transform ownTransform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(false, name) { }

        // Used by Instantiate: creates the object and its Transform without running any message.
        internal GameObject(bool rect, string name)
        {
            this.name = name;
            ownTransform = rect ? new RectTransform() : new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            Engine.Register(this);
        }

        // AddComponent<RectTransform>() swaps the Transform for a RectTransform, keeping its place.
        internal void UseRectTransform()
        {
            Transform old = ownTransform;
            RectTransform rt = new RectTransform();
            rt.owner = this;
            rt.localPosition = old.localPosition;
            rt.localScale = old.localScale;
            rt.parentTransform = old.parentTransform;
            if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rt;
            foreach (Transform child in old.children) { child.parentTransform = rt; rt.children.Add(child); }
            components[components.IndexOf(old)] = rt;
            ownTransform = rt;
            old.destroyed = true;
        }

        public Transform transform { get { return ownTransform; } }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return Engine.ActiveInHierarchy(this); } }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            Engine.SetActive(this, value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

        /// <summary>
        /// A T that is neither a Component nor an interface gives default here, where Unity throws
        /// ArgumentException.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }
    }
}
