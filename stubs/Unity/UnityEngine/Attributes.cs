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
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : Attribute
    {
        public readonly int lines;

        public MultilineAttribute(int lines = 3)
        {
            this.lines = lines;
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
