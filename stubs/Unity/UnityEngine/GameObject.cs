// Stand-in for UnityEngine's GameObject (engine object model: components, activity, hierarchy),
// written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<IDisposable> disposeOnDestroy = new List<IDisposable>();
        internal readonly RectTransform rect;
        internal readonly long serial;
        internal bool activeSelfField = true;
        internal bool asset;
        internal bool persistent;

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            Engine.AddRoot(this);
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            serial = ++Engine.serial;
            // Unlike Unity, where a new GameObject gets a plain Transform, every object here gets
            // a RectTransform, so casting transform to RectTransform never fails.
            rect = new RectTransform();
            Attach(rect);
        }

        /// <summary>
        /// An asset root outside every scene: it and everything under it never get lifecycle calls;
        /// Instantiate of it gives a normal scene object whose root is active.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name, true);
            Engine.prefabs.Add(go);
            return go;
        }

        public Transform transform => rect;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                Transform t = rect;
                while (true)
                {
                    if (!t.gameObject.activeSelfField) return false;
                    if (t.parentT == null) return !t.gameObject.asset;
                    t = t.parentT;
                }
            }
        }

        internal bool IsAsset
        {
            get
            {
                Transform t = rect;
                while (t.parentT != null) t = t.parentT;
                return t.gameObject.asset;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Engine.HierarchyChanged(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
                throw new ArgumentException("A GameObject already has its Transform: " + name);
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.requiredType) == null) AddComponent(req.requiredType);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour b) Engine.Wake(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (!c.destroyed && c is T t) found.Add(t);
            foreach (Transform child in go.rect.children) Collect(child.gameObject, includeInactive, found);
        }
    }
}
