// Stand-in for UnityEngine's Transform and RectTransform (hierarchy, positions, UI size), written
// for this project. Every GameObject's transform is a RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition;
        Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        /// <summary>World position: the local positions added up the parent chain.</summary>
        public Vector3 position
        {
            // Parent rotation and scale, localScale included, play no part here, unlike Unity,
            // where a parent's scale and rotation change a child's world position.
            get { return parentT == null ? m_LocalPosition : parentT.position + m_LocalPosition; }
            set { m_LocalPosition = parentT == null ? value : value - parentT.position; }
        }

        public Transform parent => parentT;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentT)) return;
            for (Transform p = parent; p != null; p = p.parentT)
            {
                if (ReferenceEquals(p, this))
                {
                    Engine.LogError("Cannot make '" + name + "' a child of its own descendant '" + parent.name + "'");
                    return;
                }
            }
            Vector3 world = position;
            if (parentT != null) parentT.children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            parentT = parent;
            if (parent != null) parent.children.Add(this);
            else Engine.AddRoot(gameObject);
            if (worldPositionStays) position = world;
            Engine.HierarchyChanged(gameObject);
        }

        /// <summary>The child with that name (a "a/b" path goes down one level per part), or null.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part) { next = child; break; }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_SizeDelta;

        internal RectTransform() { }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }
    }
}
