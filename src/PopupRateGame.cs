/*
 * Shows a rate-the-game prompt until the player rates or declines, and gates it on a time check
 * against the current date. Whenever the canvas is disabled, the game-over panel opens with the
 * current star count and score.
 */
using System;
using UnityEngine;


public class PopupRateGame : UICanvas {
    public override void OnDisableCanvas()
    {
        // Star and Score are cast to int before being passed to the game-over panel.
        Singleton<UIController>.Instance.ShowGameOverPanel(
            true, (int) Singleton<GameController>.Instance.Star, (int) Singleton<GameController>.Instance.Score);
    }

    public void ButtonNeverRate()
    {
        Show(false);
        Singleton<PlayerDataManager>.Instance.SetFinishedRateGame(true);
    }

    public void BtnRateGame()
    {
        Show(false);
        Singleton<PlayerDataManager>.Instance.SetFinishedRateGame(true);
        UnityEngine.Application.OpenURL(StringParameters.LINK_GAME_ANDROID);

    }

    public void BtnCloseRate()
    {
        Show(false);
        // Closing saves the local time as text but does not mark rating as finished, so the prompt
        // can open again later.
        PlayerPrefs.SetString("TIME_CLOSE_RATE", DateTime.Now.ToString());
    }

    /// <summary>
    /// Returns false without showing anything when rating is finished or the time check fails; true
    /// means the popup was shown.
    /// </summary>
    public bool OpenRateGame()
    {
        var isFinishedRateGame = Singleton<PlayerDataManager>.Instance.CheckFinishedRateGame();
        if (isFinishedRateGame)
        {
            return false;
        }

        var check1Day = Helper.CheckTimeOtherDay(DateTime.Now.ToString());
        if (!check1Day)
        {
            return false;
        }

        Show(true);
        return true;
    }
}
