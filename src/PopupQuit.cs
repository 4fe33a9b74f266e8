using UnityEngine;

public class PopupQuit : UICanvas
{
    public override void Show(bool isShown)
    {
        base.Show(isShown);

        // In gameplay with all moves used, any Show call, open or close, reloads the GamePlay
        // scene.
        if (Singleton<GameManager>.Instance.currentScene == (int)MasterChief.ScenesID.GamePlay
             && Singleton<GameController>.Instance.Moves >= Singleton<GameController>.Instance.Setting.limitMoves)
        {
            Singleton<LoadingManager>.Instance.LoadLevelAsync((int)MasterChief.ScenesID.GamePlay);
        }
    }

    public void QuitGame()
    {
        Singleton<AudioManager>.Instance.PlayButton();
        Application.Quit();
    }
}
