// Stand-in for Odin's Sirenix.Serialization namespace (imported by src, nothing used): its field attribute only.
using System;

namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class OdinSerializeAttribute : Attribute
    {
    }
}
