/*
 * Floating score popup. SetInfo chooses one ImgScore variant and activates both it and this
 * object. OnEnable then resets the timer, position and full opacity, and Update moves the variant
 * from its start towards startPos + target while fading it along two curves. When moveTime has
 * elapsed, the pool takes the popup back.
 */
using UnityEngine;

public class ItemScore : MonoBehaviour
{
    [SerializeField] private Transform StartPosScore;
    [SerializeField] private Vector3 target;
    [SerializeField] private float moveTime;
    [SerializeField] private AnimationCurve moveCurve;
    [SerializeField] private AnimationCurve fadeCurve;

    private float timer;
    private float ratio;
    private Vector3 startPos, endPos;
    private Color tempColor;
    [SerializeField] private ImgScore[] objScores;

    private int currentTypeScore;

    private void Awake()
    {
        // The start position and base colour are cached once, so every reuse from the pool starts
        // from the same place.
        startPos = StartPosScore.localPosition;
        tempColor = objScores[0].spriteScores[0].color;
    }

    void OnEnable()
    {
        timer = 0;
        // The ratio turns elapsed time into 0..1 progress. With moveTime 0.5 the ratio is 2, so at
        // 0.25 s both curves are read at 0.5; moveTime must be above zero.
        ratio = 1 / moveTime;
        endPos = startPos + target;

        objScores[currentTypeScore].transform.localPosition = startPos;
        tempColor.a = 1;
        SetColor(tempColor);
    }

    void SetColor(Color color)
    {
        for (int i = 0; i < objScores[currentTypeScore].spriteScores.Length; i++)
        {
            objScores[currentTypeScore].spriteScores[i].color = color;
        }
    }

    void OnDisable()
    {
        objScores[currentTypeScore].gameObject.SetActive(false);
    }

    private void SetupFont()
    {
    }

    public void SetInfo(int typeScore)
    {
        // Set before activation, because OnEnable and OnDisable act on
        // objScores[currentTypeScore].
        currentTypeScore = typeScore;
        objScores[typeScore].gameObject.SetActive(true);
        this.gameObject.SetActive(true);
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= moveTime)
        {
            Singleton<GameController>.Instance.Pooler.DestroyChipScoreText(this);
        }
        else
        {
            float fade = fadeCurve.Evaluate(timer * ratio);
            // The fade curve value drives the lerp from opaque to transparent, so a curve value of
            // 1 makes the popup fully transparent.
            tempColor.a = Mathf.Lerp(1, 0, fade);
            SetColor(tempColor);

            float moveProgress = moveCurve.Evaluate(timer * ratio);
            objScores[currentTypeScore].transform.localPosition = Vector3.Lerp(startPos, endPos, moveProgress);
        }
    }
}
