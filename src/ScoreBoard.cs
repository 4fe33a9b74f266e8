/*
 * Draws the level's score bar with star markers. Init takes the last starPoint entry as the
 * full-bar score and places each star marker at its proportional x position. UpdateScore is
 * registered in Init and removed on destroy; it scales the bar to the score and clamps it at full
 * width.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreBoard : AutoReferencer<ScoreBoard>
{
    [SerializeField]
    private Text score;

    [SerializeField]
    private List<RectTransform> stars;

    [SerializeField]
    private RectTransform scoreBar;

    private float maxWidth;

    private int maxScore;


    private void Start()
    {
        Init();
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<UpdateScoreEvent>(UpdateScore);
    }

    public void Init()
    {
        EventManager.Instance.AddListener<UpdateScoreEvent>(UpdateScore);
        score.text = "0";
        maxWidth = scoreBar.rect.width;
        maxScore = Singleton<GameManager>.Instance.LevelInfo.starPoint[Singleton<GameManager>.Instance.LevelInfo.starPoint.Count - 1];

        for (int i = 0; i < Singleton<GameManager>.Instance.LevelInfo.starPoint.Count; i++)
        {
            // Example: a width of 300 with star points 1000, 2000 and 4000 places markers at 75,
            // 150 and 300. stars needs an entry for each star point.
            float starXPos = maxWidth * Singleton<GameManager>.Instance.LevelInfo.starPoint[i] / maxScore;
            stars[i].anchoredPosition = new Vector2(starXPos, stars[i].anchoredPosition.y);
        }
    }

    public void UpdateScore(UpdateScoreEvent data)
    {
        if (data.Score <= maxScore)
        {
            // With the same numbers, a score of 3000 gives a width of 225, and any score above
            // 4000 stays at 300.
            float barWidth = data.Score * maxWidth / maxScore;
            scoreBar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, barWidth);
        }
        else
        {
            scoreBar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, maxWidth);
        }

        score.text = data.Score.ToString();

    }
}
