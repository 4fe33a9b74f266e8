using UnityEngine;

/// <summary>
/// Hashes of the animator parameter names the game sets.
/// </summary>
public static class AnimatorParameters
{
    /// <summary>Bool: a chip is selected (held).</summary>
    public static readonly int IsSelected = Animator.StringToHash("IsSelected");
    /// <summary>Bool: a simple chip shakes while a clear path is previewed.</summary>
    public static readonly int IsShaking = Animator.StringToHash("IsShaking");
    /// <summary>Trigger: a chip lands after a drop.</summary>
    public static readonly int Land = Animator.StringToHash("Land");
    /// <summary>Trigger: a target icon pulses.</summary>
    public static readonly int Scale = Animator.StringToHash("Scale");
    /// <summary>Bool: a booster icon or gold label plays its idle loop.</summary>
    public static readonly int IsIdle = Animator.StringToHash("IsIdle");
    /// <summary>Bool: a booster icon or gold label plays its touched loop.</summary>
    public static readonly int IsTouch = Animator.StringToHash("IsTouch");
}
