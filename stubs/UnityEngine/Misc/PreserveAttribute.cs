// Stand-in for Unity's UnityEngine.Scripting.PreserveAttribute (headless engine): marks code kept from stripping; no effect here.
using System;

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class PreserveAttribute : Attribute { }
}
