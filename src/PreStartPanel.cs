/*
 * Sets up the level-start panel and starts the level. Start fills in the title, targets, move or
 * time limit, booster image, pre-start booster slots and earned stars. While the canvas is
 * enabled, GameController is paused. Play and ReciveBooster move GameController into
 * ExecutionPreStartBooster when a booster is queued in listPrestartBooster, otherwise Play uses
 * WaitingUser; both raise StartLevelEvent. GotoLevelMap leaves through the loading manager
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MasterChief;

public class PreStartPanel : UICanvas
{
    [SerializeField]
    private List<TargetItem> targetList;

    [SerializeField]
    private GameObject objTargetList;

    [SerializeField]
    private Text txtTargetScore;

    /// <summary>
    /// Its canvas group is made invisible whenever this panel is disabled.
    /// </summary>
    public PlayFabRankingLoader playFabRankingLoader;
    [SerializeField]
    private Text title;

    [SerializeField]
    private Text moveCount;

    [SerializeField]
    private Text moveCountBonus;
    [SerializeField]
    private Text moveLabel;
    [SerializeField]
    private GameObject btnPlay;
    [SerializeField]
    private GameObject btnFreeBooster;

    [SerializeField]
    private List<GameObject> starList;
    [SerializeField]
    private Sprite[] spriteBoosters;
    [SerializeField]
    private Image imgBooster;

    [SerializeField]
    private GameObject objSuggest;

    /// <summary>
    /// Booster slots, refreshed by SetInfoPrestartBooster.
    /// </summary>
    [SerializeField]
    private List<ElementPrestartBooster> listPrestartBooster;
    // Start is called before the first frame update
    private void Start()
    {
        InitTargetList();
        GetStar(Singleton<GameManager>.Instance.currentPlayLevel);
        
    }

    private void InitTargetList()
    {
        // The level index is shown one higher: index 0 appears as "Level 1".
        title.text = "Level " + (Singleton<GameManager>.Instance.currentPlayLevel + 1);
        if (Singleton<GameController>.Instance.Setting.gameStage == GameStage.Order)
        {
            // Order stages use the one-argument overload, which shows the order count without
            // touching the checkbox.
            targetList[0].SetInfo(Singleton<GameController>.Instance.Setting.orders.Count);
            for (int j = 1; j < targetList.Count; j++)
            {
                targetList[j].gameObject.SetActive(false);
            }
        }
        else if (Singleton<GameController>.Instance.Setting.gameStage == GameStage.Normal)
        {
            // Normal targets come from GameManager.LevelInfo. targetList needs at least as many
            // items as there are targets, and leftover slots are hidden below.
            for (int i = 0; i < Singleton<GameManager>.Instance.LevelInfo.targets.Count; i++)
            {
                targetList[i].SetInfo(Singleton<GameManager>.Instance.LevelInfo.targets[i]);
            }

            if (targetList.Count > Singleton<GameManager>.Instance.LevelInfo.targets.Count)
            {
                for (int j = Singleton<GameManager>.Instance.LevelInfo.targets.Count; j < targetList.Count; j++)
                {
                    targetList[j].gameObject.SetActive(false);
                }
            }
            txtTargetScore.gameObject.SetActive(false);
        }
        else
        {
            // Score stages hide the item list and show only the target score.
            txtTargetScore.gameObject.SetActive(true);
            objTargetList.SetActive(false);
            txtTargetScore.text = Singleton<GameController>.Instance.Setting.targetScore.ToString();
        }

        if (Singleton<GameController>.Instance.Setting.gameMode == GameMode.Move)
        {
            // The move count shows the level's move limit; the bonus-move flag is only cleared
            // here.
            moveCount.text = Singleton<GameController>.Instance.Setting.limitMoves.ToString();
            if (Singleton<GameController>.Instance.isBonusMove)
            {
                Singleton<GameController>.Instance.isBonusMove = false;
            }

        }
        else
        {
            // Time mode relabels the counter and shows limitTime in place of the move limit.
            moveLabel.text = "Time:";
            moveCount.text = Singleton<GameController>.Instance.Setting.limitTime.ToString();
        }


        LevelSetting levelinfo = Singleton<GameManager>.Instance.LevelInfo;

        // spriteBoosters is indexed by the booster type's byte value, and the image is resized to
        // that sprite.
        imgBooster.sprite = spriteBoosters[(byte)levelinfo.preStartBoosterType];
        imgBooster.SetNativeSize();
        CheckShowSucggestUseBooster();

        SetInfoPrestartBooster();
    }

    public void SetInfoPrestartBooster()
    {
        // Each slot re-reads its owned count and clears its tick and tap count.
        for (int i = 0; i< listPrestartBooster.Count; i++)
        {
            listPrestartBooster[i].SetInfo();
        }
    }

    #region UICanvas implement

    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();
        // IsPause stays true while this canvas is enabled and is cleared in OnDisableCanvas.
        Singleton<GameController>.Instance.IsPause = true;
    }

    public override void OnDisableCanvas()
    {
        Singleton<GameController>.Instance.IsPause = false;
        playFabRankingLoader.canvasGroup.alpha = 0;

    }

    #endregion

    public void Play()
    {
        Singleton<AudioManager>.Instance.PlayButton();
        Singleton<GameManager>.Instance.IsShowPreStartBooster = false;
        // An empty queue skips the booster execution state and goes straight to WaitingUser.
        if (Singleton<GameController>.Instance.listPrestartBooster.Count == 0)
        {
            Singleton<GameController>.Instance.ChangeState(GameState.WaitingUser);
        }
        else
        {
            Singleton<GameController>.Instance.ChangeState(GameState.ExecutionPreStartBooster);
        }
        
        EventManager.Instance.Raise(new StartLevelEvent());
    }

    public void WatchVideoToReciveBooster()
    {
        // Only clears the show flag; the booster itself is granted later through ReciveBooster.
        Singleton<GameManager>.Instance.IsShowPreStartBooster = false;
    }

    public void ReciveBooster()
    {
        // The queue is non-empty after this Add, so the state is always ExecutionPreStartBooster.
        // The type comes from GameController.Setting, while the image was set from
        // GameManager.LevelInfo.
        Singleton<GameController>.Instance.listPrestartBooster.Add(Singleton<GameController>.Instance.Setting.preStartBoosterType);
        Singleton<GameController>.Instance.ChangeState(GameState.ExecutionPreStartBooster);
        EventManager.Instance.Raise(new StartLevelEvent());
    }

    public void GotoLevelMap()
    {
        Singleton<AudioManager>.Instance.PlayButton();
        Singleton<GameManager>.Instance.IsShowPreStartBooster = false;
        // Loads the GameView scene asynchronously through LoadingManager.
        Singleton<LoadingManager>.Instance.LoadLevelAsync(ScenesID.GameView);
    }

    private void GetStar(int level)
    {
        int currentStar = Singleton<PlayerDataManager>.Instance.getStar(level);
        // Activates the first currentStar entries, so starList needs at least that many; no entry
        // is deactivated here.
        for (int i = 0; i < currentStar; i++)
        {
            starList[i].SetActive(true);
        }
    }

   void ShowSuggestUseBooster(bool isShow)
    {
        objSuggest.SetActive(isShow);
    }

    void CheckShowSucggestUseBooster()
    {
    }

  }
