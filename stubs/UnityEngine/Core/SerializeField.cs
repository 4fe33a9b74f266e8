// Stand-in for Unity's UnityEngine.SerializeField attribute (headless engine): marks a private field as serialized.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
