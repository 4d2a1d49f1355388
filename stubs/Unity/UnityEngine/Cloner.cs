// Stand-in for Unity's Instantiate (copying a hierarchy and its serialized fields, with references
// inside the copied hierarchy pointing at the copies), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components can be cloned here. Unity's Instantiate also copies
            // other Objects, such as ScriptableObjects, and so does not throw for them.
            if (ReferenceEquals(source, null)) throw new NotSupportedException("Instantiate of a " + original.GetType().Name + " is not supported");

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, null, map);
            root.name = source.name + "(Clone)";
            if (source.IsAsset) root.activeSelfField = true;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);

            Engine.AddRoot(root);
            Engine.HierarchyChanged(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false);
            go.activeSelfField = source.activeSelfField;
            var from = (RectTransform)source.transform;
            var to = (RectTransform)go.transform;
            // Only local position, scale and sizeDelta are copied. Unity copies the whole
            // transform, so rotation, anchors, pivot and the rest stay at their defaults on the
            // clone.
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            if (parent != null)
            {
                to.parentT = parent;
                parent.children.Add(to);
            }
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in from.children) CopyTree(child.gameObject, to, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, Remap(f.GetValue(from), map));
        }

        /// <summary>Public or [SerializeField] instance fields the inspector would keep, base classes included
        /// (the player's scene builder fills these too).</summary>
        public static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var fields = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IDictionary).IsAssignableFrom(f.FieldType)) continue;
                    fields.Add(f);
                }
            }
            return fieldCache[type] = fields.ToArray();
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case UnityEvent e:
                    var ev = (UnityEvent)Activator.CreateInstance(e.GetType(), true);
                    foreach (UnityAction call in e.persistent) ev.persistent.Add(RemapCall(call, map));
                    return ev;
                case Array a when a.Rank == 1:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(RemapElement(a.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copyList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copyList.Add(RemapElement(item, map));
                    return copyList;
                default:
                    // Any value that is not an Object, a UnityEvent or a one-dimensional array or
                    // List is handed over as the same reference. This includes instances of
                    // [Serializable] classes, which Unity deserializes into fresh copies. Public
                    // fields of types Unity does not serialize are copied too, where Unity leaves
                    // them at the values the new component was constructed with.
                    return value;
            }
        }

        static object RemapElement(object item, Dictionary<Object, Object> map)
        {
            return item is Object o && map.TryGetValue(o, out Object copy) ? copy : item;
        }

        static UnityAction RemapCall(UnityAction call, Dictionary<Object, Object> map)
        {
            if (call.Target is Object target && map.TryGetValue(target, out Object copy))
                return (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), copy, call.Method);
            return call;
        }
    }
}
