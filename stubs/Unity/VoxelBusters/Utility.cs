// Stand-in for VoxelBusters.Utility's EnumMaskField inspector attribute, written for this project.
using System;

namespace VoxelBusters.Utility
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumMaskFieldAttribute : Attribute
    {
        public EnumMaskFieldAttribute(Type enumType)
        {
        }
    }
}
