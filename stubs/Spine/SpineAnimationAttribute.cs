// Stand-in for spine-unity's Spine.Unity.SpineAnimationAttribute (inspector picker for animation names; marker only).
using System;

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpineAnimationAttribute : Attribute
    {
    }
}
