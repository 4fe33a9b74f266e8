public class PopupRest : UICanvas
{
    public override void Show(bool isShown)
    {
        // With all moves used the popup is never shown; the Loading scene is loaded instead.
        if (Singleton<GameController>.Instance.Moves >= Singleton<GameController>.Instance.Setting.limitMoves)
        {
            Singleton<LoadingManager>.Instance.LoadLevelAsync((int)MasterChief.ScenesID.Loading);
            return;
        }
        base.Show(isShown);
    }

    public void Quit()
    {
    }

    public void PlayOn()
    {
    }
}
