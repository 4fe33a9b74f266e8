/*
 * Slides a world-map panel in and out with LeanTween while fading its canvas, and keeps a badge
 * count of unclaimed chests. WaitForActive and WaitForDeactive replace the base show and hide
 * coroutines: the panel moves to its shown or hidden X position over 0.5 s, the canvas fades in
 * over 0.1 s and out over 0.5 s, and the canvas is switched off only after the fade-out wait.
 * scrollTo jumps the scroll view to a stored height, and NotifyUpdate adjusts the running chest
 * total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlideWorldMap : UICanvas
{
    public ScrollRect scroll;

    public LevelChest Map1;
    public LevelChest Map2;
    public LevelChest Map3;
    public LevelChest Map4;

    public List<Vector3> listPoint;
    public Transform content;

    public int totalUnclaimedChest;
    public GameObject NotifyPanel;
    public Text NotifyText;
    

	public void scrollTo(int index)
    {
        // Only the y of each listPoint entry is used, as a vertical normalized position from 0
        // (bottom) to 1 (top); index must be within listPoint.
        scroll.verticalNormalizedPosition = listPoint[index].y;
    }

    public override IEnumerator WaitForActive()
    {
        canvas.enabled = true;
        if (canvasScaler)
        {
            canvasScaler.enabled = true;
        }
        canvasGroup.interactable = true;

        isEnable = true;

        background.gameObject.SetActive(true);

        // Alpha starts at zero so the crossfade runs from invisible.
        background.canvasRenderer.SetAlpha(0.0f);
        background.CrossFadeAlpha(1.0f, 0.1f, false);

        SlideShowMap();
        LeanTween.alphaCanvas(canvasGroup, 1f, 0.1f);
        if (_animator)
        {
            _animator.Play("Open");
        }
        // OnEnableCanvas runs only after the 0.1 s fade.
        yield return new WaitForSeconds(0.1f);

        OnEnableCanvas();
    }

    public override IEnumerator WaitForDeactive()
    {
        background.CrossFadeAlpha(0.0f, 0.5f, false);

        SlideHideMap();
        LeanTween.alphaCanvas(canvasGroup, 0f, 0.5f);
        if (_animator)
        {
            _animator.Play("Close");
        }

        // The wait lets the fade and the slide finish before the canvas and background are turned
        // off.
        yield return new WaitForSeconds(0.5f);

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

    public void SlideShowMap() {
        // The slide moves the animator's GameObject, so _animator must be assigned for both slide
        // methods.
        LeanTween.moveLocalX(_animator.gameObject, -246.57f, 0.5f);
    }

    public void SlideHideMap()
    {
        LeanTween.moveLocalX(_animator.gameObject, -1080, 0.5f);
    }

    public override void OnEnableCanvas() {
        base.OnEnableCanvas();

        OnOpenOrClick(true);
    }

    public void OnOpenOrClick(bool isOpen) {
    }

    public void NotifyUpdate(int additionalChest) {

        // The argument is a change, not a total, so negative values lower the count.
        totalUnclaimedChest += additionalChest;

        if (totalUnclaimedChest > 0)
        {
            NotifyPanel.SetActive(true);
            NotifyText.text = totalUnclaimedChest.ToString();
        }
        else
        {
            NotifyPanel.SetActive(false);
        }
    }
}
