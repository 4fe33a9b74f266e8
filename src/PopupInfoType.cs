/// <summary>
/// Kind of info popup asked of GameManager.ShowPopupInfo; sent as its int.
/// </summary>
public enum PopupInfoType
{
    NO_CONNECTION = 0,
    NO_ADS_VIDEO = 1
}
