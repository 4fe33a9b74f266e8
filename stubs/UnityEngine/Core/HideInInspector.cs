// Stand-in for Unity's UnityEngine.HideInInspector attribute (headless engine).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
