/// <summary>
/// Info popup ids passed as ints to GameManager.ShowPopupInfo.
/// </summary>
public static class PopupNotify
{
    /// <summary>
    /// No internet connection (the same id as PopupInfoType.NO_CONNECTION).
    /// </summary>
    public const int ENoConnection = (int)PopupInfoType.NO_CONNECTION;
}
