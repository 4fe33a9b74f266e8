using UnityEngine;

/// <summary>
/// Ui controller.
/// </summary>
[Singleton("UIController", false)]
public class UIController : Singleton<UIController> {
    /// <summary>
    /// Every panel must be assigned, because the show methods use these fields without null checks.
    /// </summary>
    public PreStartPanel preStartPanel;
    public GameOverPanel gameOverPanel;
    public TopUIPanel topUIPanel;
    public PreEndPanel preEndPanel;
    public BoosterPanel boosterPanel;
    public GameObject objBackingDash;
    public PopupRateGame popupRate;
    public SucggestUseBoosterPanel sucggestUseBoosterPanel;
    public BuyPrestartBooster buyPrestartBooster;
    #region Show/Hide Ui Canvas

    /// <summary>
    /// Shows the pre start panel.
    /// </summary>
    /// <param name="isShown">If set to <c>true</c> is shown.</param>
    public void ShowPreStartPanel(bool isShown)
    {
        preStartPanel.Show(isShown);
    }

    /// <summary>
    /// Shows the top UI panel.
    /// </summary>
    /// <param name="isShown">If set to <c>true</c> is shown.</param>
    public void ShowTopUIPanel(bool isShown)
    {
        topUIPanel.Show(isShown);
    }

    /// <summary>
    /// Shows the pre end panel.
    /// </summary>
    /// <param name="isShown">If set to <c>true</c> is shown.</param>
    public void ShowPreEndPanel(bool isShown)
    {
        preEndPanel.Show(isShown);
    }

    /// <summary>
    /// Shows the game over panel.
    /// </summary>
    /// <param name="isVictory">If set to <c>true</c> is victory.</param>
    public void ShowGameOverPanel(bool isVictory, int star, int score)
    {
        // The info is set before Show, so the panel has its data when it opens.
        gameOverPanel.SetInfo(isVictory, star, score);
        gameOverPanel.Show(true);
        AudioManager.Instance.StopAudio(StringParameters.BGgameplay1);
        // This clears any input block left behind, for example by the settings menu.
        Singleton<GameController>.Instance.IsCanTakeInput = true;
    }

    public void ShowBakingDash()
    {
        objBackingDash.SetActive(true);
    }

    public void HideBackingDash()
    {
        objBackingDash.SetActive(false);
    }

    public bool ShowPopupRate()
    {
        // Returns the rate popup's own result unchanged.
        return popupRate.OpenRateGame();
    }

    public void ShowSucggestUseBoosterPanel(bool isShow)
    {
        sucggestUseBoosterPanel.Show(isShow);
    }

    public void ShowBuyPrestartBooster(bool isShow)
    {
        buyPrestartBooster.Show(isShow);
    }
    #endregion
}
