/*
 * Pause menu: enabling it pauses the game, disabling it resumes play, and quitting returns to
 * level selection.
 */
using MasterChief;

public class MenuPanel : UICanvas {

    public void QuitLevel()
    {

		// In Move mode, quitting with moves below limitMoves costs a life. In other modes,
		// quitting costs nothing.
		if (GameController.Instance.Setting.gameMode == GameMode.Move && (int)GameController.Instance.Moves < GameController.Instance.Setting.limitMoves) {
			PlayerDataManager.Instance.loseLive();
			
		}
		LoadingManager.Instance.LoadLevelAsync((int)SceneBuilds.LEVEL_SELECTION);
    }	

	public override void OnEnableCanvas()
	{
		base.OnEnableCanvas ();
		GameController.Instance.IsPause = true;
	}

	public override void OnDisableCanvas()
	{
		GameController.Instance.IsPause = false;
	}
}
