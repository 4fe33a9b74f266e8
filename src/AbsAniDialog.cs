/*
 * Fades a dialog's CanvasGroup in or out, either instantly or over 0.5 seconds with LeanTween;
 * subclasses decide when to call Show.
 */
using UnityEngine;

public abstract class AbsAniDialog : MonoBehaviour
{
    [SerializeField] private CanvasGroup canvasGroup;

    public void Show(bool isShown, bool immediately = false)
    {
        if (isShown)
        {
            if (immediately)
            {
                canvasGroup.alpha = 1;
            }
            else
            {
                LeanTween.alphaCanvas(canvasGroup, 1, 0.5f);
            }
        }
        else
        {
            if (immediately)
            {
                canvasGroup.alpha = 0;
            }
            else
            {
                // Only the animated hide deactivates the GameObject, once the fade ends. An
                // immediate hide only sets alpha to 0 and leaves the object active.
                LeanTween.alphaCanvas(canvasGroup, 0, 0.5f).setOnComplete(() => { gameObject.SetActive(false); });
            }
        }
    }
}
