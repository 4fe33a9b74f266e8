// Stand-in for Unity's UnityEngine.Serialization.FormerlySerializedAsAttribute (headless engine): an old field name; no effect here.
using System;

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute { }
}
