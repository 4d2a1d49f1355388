// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (scripts on game objects),
// written for this project. Lifecycle calls are made by Engine.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the routine up to its first yield now, then once per frame as it asks.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(routine, this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Collider2D : Behaviour
    {
    }
}
