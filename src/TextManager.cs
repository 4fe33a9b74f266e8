/*
 * Animates a score label counting up. onTextChange tweens numberFrom toward numberFrom + amount,
 * Update writes numberFrom to the label every frame while counting, and OnComplete replaces the
 * label with GameController's score. A call made during a count finishes the running tween first
 * and then counts on from where it ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour
{
    public Text text;
    public float duration;
    public int amount;
    public LeanTweenType type;
    public Vector3 scaleAmount;
    public float scaleDuration;
    public LeanTweenType scaleType;

    public int numberFrom;
    public int numberTo;

    bool counting;

    private void Start()
    {

    }

    private void Update()
    {
        if (counting)
        {
            text.text = numberFrom.ToString();
        }
    }

    public void setUIInfo(int from, int to, int amountt)
    {
        amount = amountt;
        numberFrom = from;
        numberTo = to;
    }

    public void onTextChange()
    {
        if (!counting)
        {
            counting = true;
            // numberTo is recomputed from amount, overwriting any value set earlier.
            numberTo = amount + numberFrom;
            AudioManager.Instance.PlayShowScore();
            LeanTween.value(gameObject, numberFrom, numberTo, duration)
                .setOnUpdate(OnUpdateNumberFrom)
                .setEase(type)
                .setOnComplete(OnComplete);
        }
        else
        {
            // Passing true runs the pending tween's completion, so OnComplete clears counting; the
            // next line sets it again.
            LeanTween.cancel(gameObject, true);
            counting = true;
            numberFrom = numberTo;
            numberTo = amount + numberFrom;
            LeanTween.value(gameObject, numberFrom, numberTo, duration)
                .setOnUpdate(OnUpdateNumberFrom)
                .setEase(type)
                .setOnComplete(OnComplete);
        }
    }

    private void OnUpdateNumberFrom(float _numberFrom)
    {
        // The cast truncates, so 12.9 shows as 12; the final label text comes from OnComplete.
        numberFrom = (int)_numberFrom;
    }

    private void OnComplete()
    {
        counting = false;
        text.text = GameController.Instance.Score.ToString();
    }
}
