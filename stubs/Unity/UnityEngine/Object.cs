// Stand-in for UnityEngine's Object (base of every engine object: naming, Instantiate, Destroy,
// DontDestroyOnLoad and the "fake null" of destroyed objects), written for this project.
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_Name = "";

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        static bool IsDead(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (IsDead(a) && IsDead(b));
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsDead(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original);
        }

        /// <summary>Deferred to the end of the current frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }

        /// <summary>
        /// Unlike Unity, which warns and ignores a target that is not on a root object, a child
        /// here marks its root persistent, and the whole tree goes with it.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (ReferenceEquals(go, null)) return;
            Transform t = go.transform;
            while (t.parentT != null) t = t.parentT;
            t.gameObject.persistent = true;
        }
    }
}
