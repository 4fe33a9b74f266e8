/*
 * Base class for screen panels that need a Canvas and a CanvasGroup. Show(true) pushes the panel
 * onto GameManager's back stack and starts WaitForActive, which enables the canvas and fades the
 * background and group in. Show(false) runs WaitForDeactive, which fades them out and disables
 * them after 0.4 s. Subclasses hook OnEnableCanvas and OnDisableCanvas, which run when each 0.4 s
 * wait ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ui canvas.
/// </summary>
[RequireComponent(typeof(CanvasGroup), typeof(Canvas))]
public abstract class UICanvas : MonoBehaviour {

    protected CanvasGroup canvasGroup;
    protected Canvas canvas;
    protected CanvasScaler canvasScaler;
    protected bool isEnable;
    public Image background;

    public Animator _animator;
    public bool isLocking;
    private Coroutine deactive;

    #region MonoBehaviour
    /// <summary>
    /// Awakes this instance.
    /// </summary>
    protected virtual void Awake()
    {
        canvas = GetComponent<Canvas>();
        // CanvasScaler is optional, and both coroutines check for it before toggling it.
        canvasScaler = GetComponent<CanvasScaler>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public virtual void Show(bool isShown = true)
    {       
        if (isShown)
        {
            // Showing pushes this panel onto the stack and stops a hide still fading out. Hiding
            // pops this panel only while it is on top.
            GameManager.Instance.backStack.Push(gameObject);
            // Stopping a pending hide keeps it from disabling the canvas after this show has
            // enabled it.
            if (deactive != null)
            {
                StopCoroutine(deactive);
            }
            StartCoroutine(WaitForActive());
        }
        else
        {
            if (GameManager.Instance.backStack.Count > 0 && GameManager.Instance.backStack.Peek() == gameObject)
            {
                GameManager.Instance.backStack.Pop();                
            }
            deactive = StartCoroutine(WaitForDeactive());
        }

    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    protected virtual void Update()
    {
        if (!canvas.enabled)
        {
            return;
        }
    }

    public virtual void OnEnableCanvas() { }

    public virtual void OnDisableCanvas() { }

    public virtual IEnumerator WaitForDeactive()
    {
        background.CrossFadeAlpha(0, 0.4f, false);
        LeanTween.alphaCanvas(canvasGroup, 0f, 0.2f);
        if (_animator)
        {
            _animator.Play("Close");
        }      
        // The 0.4 s wait matches the background fade; the group has already reached alpha 0 at 0.2
        // s, before the canvas is switched off.
        yield return new WaitForSeconds(0.4f);
        background.gameObject.SetActive(false);
        canvas.enabled = false;
        if (canvasScaler)
        {
            canvasScaler.enabled = false;
        }
        canvasGroup.interactable = false;
        isEnable = false;
        OnDisableCanvas();
    }

    public virtual IEnumerator WaitForActive()
    {
        canvas.enabled = true;
        if (canvasScaler)
        {
            canvasScaler.enabled = true;
        }
        canvasGroup.interactable = true;
        isEnable = true;
        background.gameObject.SetActive(true);
        // Alpha is set to zero first so the cross-fade starts from transparent, even if the
        // background was left visible.
        background.canvasRenderer.SetAlpha(0);
        background.CrossFadeAlpha(1, 0.4f, false);      
        LeanTween.alphaCanvas(canvasGroup, 1f, 0.2f);
        if (_animator)
        {
            _animator.Play("Open");
        }
        yield return new WaitForSeconds(0.4f);
        OnEnableCanvas();
    }

    private void OnUpdateCanvasAlpha(float alpha)
    {
        canvasGroup.alpha = alpha;
    }
    #endregion
}
