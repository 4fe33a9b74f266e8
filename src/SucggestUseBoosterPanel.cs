/// <summary>
/// A UICanvas panel that adds nothing to the base show and hide behaviour.
/// </summary>
public class SucggestUseBoosterPanel : UICanvas {
}
