// Stand-in for UnityEngine's script attributes (SerializeField, Header, Multiline,
// RequireComponent), written for this project. Instantiate copies [SerializeField] fields;
// AddComponent honours RequireComponent.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : Attribute
    {
        public MultilineAttribute(int lines = 3)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type requiredType;

        public RequireComponent(Type requiredComponent)
        {
            requiredType = requiredComponent;
        }
    }
}
