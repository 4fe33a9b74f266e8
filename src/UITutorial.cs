/*
 * Runs the in-level tutorials, keyed by the 1-based level currentPlayLevel + 1. When a booster UI
 * update arrives, it can slide in a character with a dialog, show a level-specific hint image, dim
 * the board with a background and start a hand gesture hint. While a hint waits for OK,
 * GameController.IsCanTakeInput is false. The OK button raises a TutorialEvent for the current
 * level, which this class also handles: it slides the character out, fades the background,
 * restores input and raises ShowBoosterEvent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level is the 1-based level. For levels 3, 5 and 8, IsShowDialog true opens the dialog and false
/// closes it; the OK button always sends false.
/// </summary>
public class TutorialEvent : GameEvent
{
    public int Level { get; set; }
    public bool IsShowDialog{ get; set; }
    public const byte ToWaitingForUser = 1, BackPrepare = 2;
}

public class UITutorial : MonoBehaviour
{
    [SerializeField] private Text txtContentCenter;
    [SerializeField] private GameObject Character,Dialog;
    [SerializeField] private Transform pos1,pos2;
    /// <summary>
    /// posStart1 is the off-screen point that DisableNPC returns to. It stays at the zero vector
    /// until ShowNPC first runs.
    /// </summary>
    private Vector3 posStart1, posStart2;
    [SerializeField] private GameObject bg;
    [SerializeField] private Transform posBossterHamster;
    [SerializeField] private GameObject imgLevel31,imgLevel48,imgLevel49,imgLevel70;
    [SerializeField] private GameObject imgLevel80,imgLevel81;
    /// <summary>
    /// Distance in world units that the character starts to the left of pos1 before sliding in.
    /// </summary>
    private float offsetPosCharStart = 3f;
    /// <summary>
    /// A single instance is reused for every OK click, and its fields are overwritten each time.
    /// </summary>
    private TutorialEvent tutorialEvent = new TutorialEvent();
    [SerializeField] private GameObject imgTutPhaohoa,imgTutPhaohoaX,imgTutPhaBlockSocola,imgTutTenLua,imgTutTopping;
    [SerializeField] private GameObject imgTutBanhquy, imgTutBang, imgTutJelly;
    [SerializeField] private Button btnOkeTut;

    private void Awake()
    {
        LeanTween.init();

        // Listeners are added in Awake and removed in OnDestroy, not tied to enable or disable;
        // each AddListener here has a matching RemoveListener.
        EventManager.Instance.AddListener<TutorialEvent>(OnTutorialEvent);
        EventManager.Instance.AddListener<UpdateUIBoosterEvent>(OnUpdateUiTut);
        EventManager.Instance.AddListener<ChangeTextTutLevel9Event>(OnChangeTextTutLevel9Event);
    }

    private void Start()
    {
        btnOkeTut.onClick.AddListener(OnClickOke);
    }


    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<TutorialEvent>(OnTutorialEvent);
        EventManager.Instance.RemoveListener<UpdateUIBoosterEvent>(OnUpdateUiTut);
        EventManager.Instance.RemoveListener<ChangeTextTutLevel9Event>(OnChangeTextTutLevel9Event);

    }

    /// <summary>
    /// Level 1 only sets the centre text. Levels 20, 6, 11, 30 and 50 show their image and the OK
    /// button, dim the board without a hand hint, and block input until OK. Levels 3, 5 and 8 only
    /// turn on the image, because the caller has already set up the rest.
    /// </summary>
    private void ShowContent(int level)
    {
        switch (level)
        {
            case 1:
                // The int level is cast to MasterChief.LevelTutorial to look up the text.
                txtContentCenter.text = Singleton<GameManager>.Instance.textTutorial.textTutorialDictionary[(MasterChief.LevelTutorial)level];
                break;
            case 20:
                imgTutBanhquy.SetActive(true);
                btnOkeTut.gameObject.SetActive(true);
                ActiveBg(true,false);
                Singleton<GameController>.Instance.IsCanTakeInput = false;
                break;
            case 3:
                imgTutPhaohoa.SetActive(true);
                break;
            case 5:
                imgTutPhaohoaX.SetActive(true);
                break;
            case 6:
                imgTutPhaBlockSocola.SetActive(true);
                btnOkeTut.gameObject.SetActive(true);
                ActiveBg(true, false);
                Singleton<GameController>.Instance.IsCanTakeInput = false;
                break;
            case 8:
                imgTutTenLua.SetActive(true);
                break;
            case 11:
                imgTutTopping.SetActive(true);
                btnOkeTut.gameObject.SetActive(true);
                ActiveBg(true, false);
                Singleton<GameController>.Instance.IsCanTakeInput = false; 
                break;
            case 30:
                imgTutBang.SetActive(true);
                btnOkeTut.gameObject.SetActive(true);
                ActiveBg(true, false);
                Singleton<GameController>.Instance.IsCanTakeInput = false;
                break;
            case 50:
                imgTutJelly.SetActive(true);
                btnOkeTut.gameObject.SetActive(true);
                ActiveBg(true, false);
                Singleton<GameController>.Instance.IsCanTakeInput = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides the hand hint first for every level. Levels 3, 5 and 8 with IsShowDialog true open the
    /// dialog and lock input. All other paths slide the character out and raise ShowBoosterEvent,
    /// and most of them also fade the background and restore input.
    /// </summary>
    private void OnTutorialEvent(TutorialEvent data)
    {
        Singleton<GameController>.Instance.handTutorial.SetActive(false);

        switch (data.Level)
        {
            case 1:
                DisableNPC();
                ActiveBg(false);
                // Clearing this flag makes SetDefaultScale put sprites back on the Chip layer the
                // next time they are enabled.
                Helper.isShowTutMatchElement = false;
                EventManager.Instance.Raise(new ShowBoosterEvent());
                break;
            case 20:
                DisableNPC();
                EventManager.Instance.Raise(new ShowBoosterEvent());
                Singleton<GameController>.Instance.IsCanTakeInput = true;
                ActiveBg(false);
                break;
            case 3:
                if (data.IsShowDialog)
                {
                    ShowNPC();
                    ActiveBg(true, false);
                    Helper.isCheckOffNPC = true;
                    Singleton<GameController>.Instance.IsCanTakeInput = false;
                    btnOkeTut.gameObject.SetActive(true);
                    // Called only after the button, background and input lock above are set, so
                    // ShowContent only adds the hint image.
                    ShowContent(Singleton<GameManager>.Instance.currentPlayLevel + 1);
                }
                else
                {
                    DisableNPC();
                    ActiveBg(false);
                    EventManager.Instance.Raise(new ShowBoosterEvent());
                    Singleton<GameController>.Instance.IsCanTakeInput = true;
                    btnOkeTut.gameObject.SetActive(false);
                }
                break;
            case 5:
                if (data.IsShowDialog)
                {
                    ShowNPC();
                    ActiveBg(true, false);
                    btnOkeTut.gameObject.SetActive(true);
                    Singleton<GameController>.Instance.IsCanTakeInput = false;
                    Helper.isCheckOffNPC = true;
                    ShowContent(Singleton<GameManager>.Instance.currentPlayLevel + 1);
                }
                else
                {
                    ActiveBg(false);
                    DisableNPC();
                    Singleton<GameController>.Instance.IsCanTakeInput = true;
                    EventManager.Instance.Raise(new ShowBoosterEvent());
                }
                break;
            case 6:
                DisableNPC();
                EventManager.Instance.Raise(new ShowBoosterEvent());
                Singleton<GameController>.Instance.IsCanTakeInput = true;
                ActiveBg(false);
                break;
            case 8:
                if (data.IsShowDialog)
                {
                    ShowNPC();
                    btnOkeTut.gameObject.SetActive(true);
                    ActiveBg(true, false);
                    Singleton<GameController>.Instance.IsCanTakeInput = false;
                    Helper.isCheckOffNPC = true;
                    ShowContent(Singleton<GameManager>.Instance.currentPlayLevel + 1);
                }
                else
                {
                    Singleton<GameController>.Instance.IsCanTakeInput = true;
                    ActiveBg(false);
                    DisableNPC();
                    EventManager.Instance.Raise(new ShowBoosterEvent());
                }
                break;
            case 11:
                DisableNPC();
                Singleton<GameController>.Instance.IsCanTakeInput = true;
                ActiveBg(false);
                EventManager.Instance.Raise(new ShowBoosterEvent());
                break;
            case 30:
                DisableNPC();
                Singleton<GameController>.Instance.IsCanTakeInput = true;
                ActiveBg(false);
                EventManager.Instance.Raise(new ShowBoosterEvent());
                break;
            case 50:
                DisableNPC();
                Singleton<GameController>.Instance.IsCanTakeInput = true;
                ActiveBg(false);
                EventManager.Instance.Raise(new ShowBoosterEvent());
                break;
            // For levels without a case, the background and input lock are left as they are.
            default:
                DisableNPC();
                EventManager.Instance.Raise(new ShowBoosterEvent());
                break;
        }
    }

    /// <summary>
    /// Levels in IsShowNPCWhenStart get the character and their content. Otherwise, IsShowPanelBg
    /// levels get only the dimmed background and a hand hint. For example, level 3 is not in the
    /// first list, so it reaches ActiveBg(true) and then a swipe-left hint.
    /// </summary>
    private void OnUpdateUiTut(UpdateUIBoosterEvent data)
    {
        if (IsShowNPCWhenStart())
        {
            if (Singleton<GameManager>.Instance.currentPlayLevel + 1 != 9)
            {
                ShowNPC();
            }

            ShowContent(Singleton<GameManager>.Instance.currentPlayLevel + 1);
        }
        else
        {
            if (IsShowPanelBg())
            {
                ActiveBg(true);
            }
        }
    }

    /// <summary>
    /// These are the levels whose tutorial opens with the character as the level starts: 1, 20, 6,
    /// 11, 30 and 50.
    /// </summary>
    private bool IsShowNPCWhenStart()
    {
        if (
             Singleton<GameManager>.Instance.currentPlayLevel + 1 == 1
            || Singleton<GameManager>.Instance.currentPlayLevel + 1 == 20
            || Singleton<GameManager>.Instance.currentPlayLevel + 1 == 6
            || Singleton<GameManager>.Instance.currentPlayLevel + 1 == 11
            || Singleton<GameManager>.Instance.currentPlayLevel + 1 == 30
            || Singleton<GameManager>.Instance.currentPlayLevel + 1 == 50        
           
            )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Places the character 3 units left of pos1 and tweens it to pos1 over 0.5 s; the dialog
    /// appears only when the slide ends. On level 1 this is also where the background and
    /// swipe-down hint start, because level 1's start path calls ActiveBg nowhere else.
    /// </summary>
    private void ShowNPC()
    {
        posStart1 = pos1.position;
        posStart1.x -= offsetPosCharStart;

        Character.transform.position = posStart1;
        Character.SetActive(true);
        LeanTween.move(Character, pos1.position, 0.5f).setOnComplete(() =>
        {
            Dialog.SetActive(true);
            if (Singleton<GameManager>.Instance.currentPlayLevel + 1 == 1)
            {
                if (IsShowPanelBg())
                {
                    ActiveBg(true);
                }
            }
        });
    }

    /// <summary>
    /// Slides the character back to posStart1 over 0.5 s and deactivates it, fades the dialog out
    /// through AnimationDialog, then schedules a check 0.7 s later.
    /// </summary>
    private void DisableNPC()
    {
        LeanTween.move(Character, posStart1, 0.5f).setOnComplete(() =>
       {
           Character.SetActive(false);
       });
        // The Dialog object must have an AnimationDialog component.
        Dialog.GetComponent<AnimationDialog>().Show(false);

        StartCoroutine(CheckDisableTut());
    }

    /// <summary>
    /// Showing activates bg before the 0.8 s fade-in so the fade is visible, then starts the hand
    /// hint unless isShowHand is false. Hiding fades out over 0.3 s and deactivates bg only after
    /// the fade.
    /// </summary>
    private void ActiveBg(bool isActive, bool isShowHand = true)
    {
        // bg must have a CanvasGroup, because its alpha is what the fades change.
        var cv = bg.GetComponent<CanvasGroup>();
        if (isActive)
        {
            bg.SetActive(isActive);
            LeanTween.alphaCanvas(cv, 1, 0.8f).setOnComplete(() =>
             {
                 // Level 9 returns before reaching the hand setup, so this callback never starts
                 // its TOUCH hint.
                 if (Singleton<GameManager>.Instance.currentPlayLevel + 1 == 9)
                 {
                     return;
                 }
                 if (isShowHand)
                 {
                     SetupHandTutorial();
                 }
             });
        }
        else
        {
            LeanTween.alphaCanvas(cv, 0, 0.3f).setOnComplete(() =>
            {
                bg.SetActive(isActive);
                if(Singleton<GameManager>.Instance.currentPlayLevel + 1 == 1)
                {
                    Singleton<GameController>.Instance.handTutorial.SetActive(false);
                }
            });
        }
    }

    /// <summary>
    /// Levels 1, 3, 5 and 8 use the dimmed background with a hand hint.
    /// </summary>
    private bool IsShowPanelBg()
    {
        if (Singleton<GameManager>.Instance.currentPlayLevel + 1 == 1
            || Singleton<GameManager>.Instance.currentPlayLevel + 1 == 3
            || Singleton<GameManager>.Instance.currentPlayLevel + 1 == 5
            || Singleton<GameManager>.Instance.currentPlayLevel + 1 == 8)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Levels 1 and 8 swipe down, 3 and 5 swipe left, and 9 touches; any other level shows no hand.
    /// </summary>
    private void SetupHandTutorial()
    {
        switch (Singleton<GameManager>.Instance.currentPlayLevel + 1)
        {
            case 1:
                ActiveHandTutorial(MasterChief.TypeSwipeHandTut.SWIPE_DOWN);
                break;
            case 3:
                ActiveHandTutorial(MasterChief.TypeSwipeHandTut.SWIPE_LEFT);
                break;
            case 5:
                ActiveHandTutorial(MasterChief.TypeSwipeHandTut.SWIPE_LEFT);
                break;
            case 8:
                ActiveHandTutorial(MasterChief.TypeSwipeHandTut.SWIPE_DOWN);
                break;
              case 9:
                ActiveHandTutorial(MasterChief.TypeSwipeHandTut.TOUCH);
                break;
        }
    }

    /// <summary>
    /// Activates the shared hand object held by GameController and sets the matching Animator bool
    /// through its HandAnimation component.
    /// </summary>
    private void ActiveHandTutorial(MasterChief.TypeSwipeHandTut type)
    {
        Singleton<GameController>.Instance.handTutorial.SetActive(true);
        var ani = Singleton<GameController>.Instance.handTutorial.GetComponent<HandAnimation>();
        switch (type)
        {
            case MasterChief.TypeSwipeHandTut.SWIPE_DOWN:
                ani.SetAniSwipeDown();
                break;
            case MasterChief.TypeSwipeHandTut.SWIPE_LEFT:
                ani.SetAniSwipeLeft();

                break;
            case MasterChief.TypeSwipeHandTut.TOUCH:
                ani.SetAniTouch();
                break;
        }
    }
    private void OnChangeTextTutLevel9Event(ChangeTextTutLevel9Event data)
    {
       
    }

    /// <summary>
    /// Waits 0.7 s, a little longer than the 0.5 s slide-out. If the character is still active, it
    /// runs DisableNPC again, which schedules another check, until the character is hidden.
    /// </summary>
    private IEnumerator CheckDisableTut()
    {
        yield return new WaitForSeconds(0.7f);
        if (Character.activeSelf)
        {
            DisableNPC();
        }
    }

    /// <summary>
    /// Raises the closing event for the current level. For 3, 5 and 8 this takes the
    /// IsShowDialog-false branch. For 20, 6, 11, 30 and 50 it restores input and fades the
    /// background.
    /// </summary>
    void OnClickOke()
    {
        tutorialEvent.Level = Singleton<GameManager>.Instance.currentPlayLevel + 1;
        tutorialEvent.IsShowDialog = false;
        EventManager.Instance.Raise(tutorialEvent);
    }
}
