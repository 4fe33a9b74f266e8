/// <summary>
/// Fades itself in every time it is enabled, using the inherited Show.
/// </summary>
public class AnimationDialog : AbsAniDialog
{
    private void OnEnable()
    {
        Show(true);
    }
}
