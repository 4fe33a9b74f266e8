/*
 * Runs an expandable settings menu: a toggle slides the child items out in a row, or back to their
 * rest positions, with LeanTween, and rotates the settings button. In game the items stack
 * vertically, and expanding also blocks board input and locks boosters; in menus they run
 * horizontally. Each tween start sets isMoving and each completion clears it, and a short
 * coroutine then re-enables the background and settings buttons. The music and sound-effect icons
 * mirror the player's saved settings on enable and on every toggle, and the quit and reset actions
 * may take a life before loading a scene.
 */
using ALLATRO.Sdk.Helper.FacebookHelper;
using UnityEngine;
using UnityEngine.UI;

public class SlideMenuPanel : MonoBehaviour
{
    public float speed = 0.4f;
    public float delayTime = 0.1f;
    public bool isInGame;
    public System.Collections.Generic.List<Transform> listObjects = new System.Collections.Generic.List<Transform> ();
    public LeanTweenType typeIn;
    public LeanTweenType typeOut;
    public LeanTweenType typeRotate;
    public GameObject moreGamePanel;
    public GameObject btnSetting;
    /// <summary>
    /// Spacing between slid-out items is the first item's width, or its height in game, plus 25.
    /// With a 100-unit item, item i ends at 125 × (i + 1).
    /// </summary>
    float step;
    [SerializeField] private GameObject background;
    bool isExpand;
    /// <summary>
    /// Each tween start sets this flag and each completion clears it, so it reflects the latest
    /// tween event rather than whether every tween has finished.
    /// </summary>
    bool isMoving;
    public GameObject musicOn;
    public GameObject musicOff;
    public GameObject sfxOn;
    public GameObject sfxOff;

    void OnEnable ()
    {
        if (!PlayerDataManager.Instance.getBGM ()) {
            musicOn.SetActive (false);
            musicOff.SetActive (true);
        } else {
            musicOn.SetActive (true);
            musicOff.SetActive (false);
        }
        if (!PlayerDataManager.Instance.getSE ()) {
            sfxOn.SetActive (false);
            sfxOff.SetActive (true);
        } else {
            sfxOn.SetActive (true);
            sfxOff.SetActive (false);
        }
    }

    void Start ()
    {
        foreach (Transform child in transform)
            listObjects.Add (child);
        // When the login controller reports a logged-in user outside the game, the last child in
        // hierarchy order is hidden; it stays in listObjects, so the slides still include it.
        if (ALLATRO.Sdk.Helper.FacebookHelper.FbController.Instance.IsLoggedIn() && !isInGame)
            listObjects[listObjects.Count - 1].gameObject.SetActive (false);
    }

    public void StartMoving ()
    {
        // Nothing happens while Helper.isUseBooster is set, and the settings button keeps its
        // current state.
        if (Helper.isUseBooster) {
            return;
        }
        // The button is disabled before the isMoving check. BtnSettingWait enables it again 0.25 s
        // after a tween completes, so a call that arrives mid-slide leaves it disabled until the
        // next completion.
        btnSetting.GetComponent<Button> ().interactable = false;
        if (!isMoving) {
            if (listObjects.Count <= 0)
                return;
            // Spacing is recomputed on every toggle from the first item's Image, so the first
            // child must carry an Image.
            if (isInGame)
                step = listObjects[0].GetComponent<Image> ().rectTransform.sizeDelta.y + 25;
            else
                step = listObjects[0].GetComponent<Image> ().rectTransform.sizeDelta.x + 25;
            if (!isExpand) {
                if (btnSetting) {
                    if (!isInGame)
                        rotateObject (btnSetting, new Vector3 (0, 0, 270));
                    else
                        rotateObject (btnSetting, new Vector3 (0, 0, -270));
                }
                if (moreGamePanel)
                    moreGamePanel.SetActive (true);
                StartCoroutine (MoveCoroutineOut ());
                isExpand = true;
                background.SetActive (true);
                // Input and booster locks are changed only in game, and only when a GameController
                // exists.
                if (isInGame && Singleton<GameController>.Instance != null) {
                    Singleton<GameController>.Instance.IsCanTakeInput = false;
                    Singleton<UIController>.Instance.boosterPanel.LockAllBooster ();
                }
            } else {
                if (btnSetting) rotateObject (btnSetting, new Vector3 (0, 0, 0));
                if (moreGamePanel)
                    moreGamePanel.SetActive (false);
                StartCoroutine (MoveCoroutineIn ());
                isExpand = false;
                background.SetActive (false);
                if (isInGame && Singleton<GameController>.Instance != null) {
                    Singleton<GameController>.Instance.IsCanTakeInput = true;
                    Singleton<UIController>.Instance.boosterPanel.UnlockAllBooster ();
                }
            }
        }
        #region music, sfx
        // The icons are refreshed even when the toggle itself was skipped because a slide was
        // running.
        if (!PlayerDataManager.Instance.getBGM ()) {
            musicOn.SetActive (false);
            musicOff.SetActive (true);
        } else {
            musicOn.SetActive (true);
            musicOff.SetActive (false);
        }
        if (!PlayerDataManager.Instance.getSE ()) {
            sfxOn.SetActive (false);
            sfxOff.SetActive (true);
        } else {
            sfxOn.SetActive (true);
            sfxOff.SetActive (false);
        }
        #endregion
    }

    System.Collections.IEnumerator MoveCoroutineOut ()
    {
        // Items slide out from last to first and slide back from first to last. Each start is
        // delayTime apart, so with 3 items and 0.1 s the last one starts 0.2 s after the first.
        for (int i = (listObjects.Count - 1); i >= 0; i--) {
            // The target is measured from the rest position that MoveCoroutineIn returns to, so an
            // item still sliding back lands in its place.
            Vector3 pos = Vector3.zero;
            if (isInGame)
                pos.y += step * (i + 1);
            else
                pos.x += step * (i + 1);
            moveOutObject (listObjects[i].gameObject, pos);
            yield return new WaitForSeconds (delayTime);
        }
    }

    System.Collections.IEnumerator MoveCoroutineIn ()
    {
        for (int i = 0; i < listObjects.Count; i++) {
            moveInObject (listObjects[i].gameObject, Vector3.zero);
            yield return new WaitForSeconds (delayTime);
        }
    }

    /// <summary>
    /// Both slide helpers tween the local position over speed seconds and differ only in ease; each
    /// one sets isMoving and reports to onLeanComplete.
    /// </summary>
    void moveOutObject (GameObject go, Vector3 pos)
    {
        isMoving = true;
        LeanTween.moveLocal (go, pos, speed).setEase (typeOut).setOnComplete (onLeanComplete);
    }

    void moveInObject (GameObject go, Vector3 pos)
    {
        isMoving = true;
        LeanTween.moveLocal (go, pos, speed).setEase (typeIn).setOnComplete (onLeanComplete);
    }

    void rotateObject (GameObject go, Vector3 angles)
    {
        isMoving = true;
        LeanTween.rotateLocal (go, angles, speed).setEase (typeRotate).setOnComplete (onLeanComplete);
    }

    void onLeanComplete ()
    {
        isMoving = false;
        StartCoroutine (BtnSettingWait ());
    }

    /// <summary>
    /// Waits 0.25 s after a tween ends, then makes both the background and settings buttons
    /// clickable again.
    /// </summary>
    System.Collections.IEnumerator BtnSettingWait ()
    {
        yield return new WaitForSeconds (0.25f);
        background.GetComponent<Button> ().interactable = true;
        btnSetting.GetComponent<Button> ().interactable = true;
    }

    public void QuitLevel ()
    {
        StartCoroutine (WaitForLoseLive(true));
    }

    public void QuitToMainMenu ()
    {
        LoadingManager.Instance.LoadLevelAsync (MasterChief.ScenesID.MainMenu);
    }

    /// <summary>
    /// Leaving a level costs a life only in move-limited mode while moves are still below the
    /// limit. If TimerManager then reports no lives and infinite lives are off, a reset is turned
    /// into a quit and the ask-for-lives flag is set.
    /// </summary>
    System.Collections.IEnumerator WaitForLoseLive (bool isQuit)
    {
        if (Singleton<GameController>.Instance.Setting.gameMode == MasterChief.GameMode.Move &&
            Singleton<GameController>.Instance.Moves < Singleton<GameController>.Instance.Setting.limitMoves) {
            PlayerDataManager.Instance.loseLive ();
            if (TimerManager.Instance.lives <= 0 && !PlayerDataManager.Instance.getInfinityLiveStatus ()) {
                isQuit = true;
                Helper.isShowAskLive = true;
            }
        }
        yield return new WaitForSeconds (0.1f);
        if (isQuit)
            LoadingManager.Instance.LoadLevelAsync (MasterChief.ScenesID.GameView);
        else
            LoadingManager.Instance.LoadLevelAsync (MasterChief.ScenesID.GamePlay);
    }

    public void Login (int sceneId)
    {
        FbController.Instance.Login ((MasterChief.ScenesID)sceneId);
    }

    public void Reset ()
    {
        StartCoroutine (WaitForLoseLive (false));
    }
}
