/*
 * Runs the in-game top bar. Init subscribes to score, move and target events, places the star
 * markers along the score bar, and fills in the level, the moves and a zero score. Each score
 * event sets the bar as a percentage of the last star threshold, hands the gain to TextManager for
 * the count-up, and lights each of three stars once its threshold is reached. OnDestroy removes
 * the listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Top ui panel.
/// </summary>
public class TopUIPanel : UICanvas {

    [SerializeField]
    TextManager textManager;
    [SerializeField]
    private Text score;
    [SerializeField]
    public Text moves;
    [SerializeField]
    private Text level;
    [SerializeField]
    private List<RectTransform> stars;
    [SerializeField]
    private EnergyBar scoreBar;
    [SerializeField]
    private MenuPanel menuPanel;

	/// <summary>
	/// currentScore starts at 0, the score the label shows at the start.
	/// </summary>
	private int currentScore = 0;
    /// <summary>
    /// Both are set in Init: the score bar's width, and the last star threshold, which is the bar's
    /// 100% point.
    /// </summary>
    private float maxWidth;
    private int maxScore;

    [SerializeField] private List<Image> imgStars;
    [SerializeField] private GameObject [] effStar;

    [SerializeField] private Sprite disStar, enStar;

    [SerializeField] private GameObject warningMove;
    public void OpenMenu()
    {
        menuPanel.Show(true);
    }

    /// <summary>
    /// Each flag latches, so a star's sound and effect play only once per panel.
    /// </summary>
    bool isFinishStar1, isFinishStar2, isFinishStar3;
    void Start()
    {
      Init();
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<UpdateScoreEvent>(UpdateScore);
        EventManager.Instance.RemoveListener<UpdateMovesEvent>(UpdateMoves);
        EventManager.Instance.RemoveListener<UpdateTargetEvent>(UpdateTarget);
    }


    /// <summary>
    /// Calling Init again does not double the listeners, because AddListener ignores a handler that
    /// is already registered.
    /// </summary>
    public void Init()
    {
        // register listen
        EventManager.Instance.AddListener<UpdateScoreEvent>(UpdateScore);
        EventManager.Instance.AddListener<UpdateMovesEvent>(UpdateMoves);
        EventManager.Instance.AddListener<UpdateTargetEvent>(UpdateTarget);

        // update ui
        score.text = "0";
        moves.text = GameController.Instance.Moves.ToString();
        level.text = (GameManager.Instance.currentPlayLevel + 1).ToString();
        maxWidth = scoreBar.GetComponent<RectTransform>().rect.width;
        maxScore = GameManager.Instance.LevelInfo.starPoint[GameManager.Instance.LevelInfo.starPoint.Count - 1];
        for (int i = 0; i < GameManager.Instance.LevelInfo.starPoint.Count; i++)
        {
            // Each marker sits at its threshold's share of the bar width. With a 400-wide bar and
            // thresholds 1000, 2000 and 4000, the markers land at 100, 200 and 400.
            float pos = maxWidth * GameManager.Instance.LevelInfo.starPoint[i] / maxScore;
            stars[i].anchoredPosition = new Vector2(pos, stars[i].anchoredPosition.y);
        }
        scoreBar.valueCurrent =   0;
        SetTarget();
    }

    void UpdateTarget(UpdateTargetEvent data)
    {
      
    }

    public void UpdateScore(UpdateScoreEvent data)
    {
        if (data.Score <= maxScore)
        {
            // This is integer math: a score of 1500 with maxScore 4000 gives 150000 / 4000 = 37.
            scoreBar.valueCurrent = data.Score * 100/maxScore;
        }
        else
        {
            scoreBar.valueCurrent = 100;
        }
        // do hieu ung cua diem 
        int newScore = data.Score;
        // The count-up covers only the gain since the last event, and currentScore moves forward
        // only after TextManager has started.
        int amount = newScore - currentScore;
        textManager.amount = amount;
        textManager.numberFrom = currentScore;
        textManager.numberTo = newScore;
        textManager.onTextChange();

        currentScore = data.Score;

        // The thresholds here come from GameController's Setting rather than from the LevelInfo
        // list used for the bar, and indices 0 to 2 must exist.
        if (!isFinishStar1 && currentScore >= Singleton<GameController>.Instance.Setting.starPoint[0])
        {
            isFinishStar1 = true;
            imgStars[0].sprite = enStar;
            imgStars[0].SetNativeSize();
            AudioManager.Instance.PlayShowStar();
            effStar[0].SetActive(true);
        }
        if (!isFinishStar2 && currentScore >= Singleton<GameController>.Instance.Setting.starPoint[1])
        {
            isFinishStar2 = true;
            imgStars[1].sprite = enStar;
            imgStars[1].SetNativeSize();
            AudioManager.Instance.PlayShowStar();
            effStar[1].SetActive(true);
        }
        if (!isFinishStar3 && currentScore >= Singleton<GameController>.Instance.Setting.starPoint[2])
        {
            isFinishStar3 = true;
            imgStars[2].sprite = enStar;
            imgStars[2].SetNativeSize();
            AudioManager.Instance.PlayShowStar();
            effStar[2].SetActive(true);
        }
    }

    public void UpdateMoves(UpdateMovesEvent data)
    {
        // The warning appears only when exactly 5 moves remain and the targets are unfinished;
        // nothing here hides it again.
        if (data.moves == 5 && !Singleton<GameController>.Instance.IsFinishAllTargets) {
            warningMove.SetActive(true);
            AudioManager.Instance.Play5MoveLeft();
        }
        moves.text = data.moves.ToString();
    }

    /// <summary>
    /// Sets the target.
    /// </summary>
    private void SetTarget() {
        
    }
}
