/*
 * Builds the level-select map. On Start it reads the reached level and sets up every level
 * element's number, stars, lock state and scroll position. It then places the player's marker and
 * friends' avatars, and scrolls to the current level. The marker either sits on the next playable
 * level or, when GameManager asks for it, moves from the reached level to the next one and then
 * loads gameplay. A level click goes through updatePointerPosition to openGame, which records the
 * chosen level and either shows the lives popup or starts a single gameplay load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class MapLoader : MonoBehaviour
{
    public int levelReached;
    private static MapLoader _instance;
    public bool isMoving;
    public int levelSelected = 1;
    public float time = 1f;
    public Transform target;
    public GameObject GiveLivePopup;
    public ScrollRect scrollRect;
    public RectTransform content;
    public GameObject LogginPopup;

    public Image avatar;
    public float avatarPos = 156.9f;
    public Text userName;
    public LevelElement[] levelElements; 

	[SerializeField]
	public GameObject coating, effect;

    public static MapLoader Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// A second MapLoader destroys its own object, so Instance keeps pointing at the first one.
    /// </summary>
    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
        }
    }

    void Start()
    {
        levelReached = Singleton<PlayerDataManager>.Instance.getLevelReached();
        Debug.Log("Level Open____________________" + levelReached);
        // loadLevelMap must run first because it clamps levelReached and assigns each element's
        // scrollPos, and initCharacterPosition reads both.
        this.loadLevelMap();
        this.initCharacterPosition();
        // A log-in from the map reloads it, so this also runs after one.
        this.loadUserFacebookInfo();
        this.processFriend();

    }
    void Update()
    {

    }

    /// <summary>
    /// The marker belongs on element levelReached+1, clamped to the last element; a levelReached of
    /// -1 parents it to element 0.
    /// </summary>
    void initCharacterPosition()
    {
        Vector3 offset = Vector3.zero;
        offset.y += this.avatarPos;

        if (levelReached == -1)
        {
            target.transform.SetParent(levelElements[0].transform);
        }
        else
        {
            if (!Singleton<GameManager>.Instance.isAnimationMoveTarget)
            {
                if (levelReached <= levelElements.Length - 2)
                    target.transform.SetParent(levelElements[levelReached + 1].transform);
                else target.transform.SetParent(levelElements[levelElements.Length - 1].transform);
                target.localPosition = offset;
            }
            else
            {
                // In the animated case the marker starts on the reached level and MoveTarget
                // slides it to the next one before loading gameplay. The GameManager flag is
                // cleared so the animation runs once per request.
                coating.SetActive(true);
                Singleton<GameManager>.Instance.isAnimationMoveTarget = false;
                if (levelReached <= levelElements.Length - 2)
                {
                    target.transform.SetParent(levelElements[levelReached].transform);
                    target.localPosition = offset;
                    StartCoroutine(MoveTarget(levelElements[levelReached + 1].transform));
                }
                else
                {
                    target.transform.SetParent(levelElements[levelElements.Length - 2].transform);
                    target.localPosition = offset;
                    StartCoroutine(MoveTarget(levelElements[levelElements.Length - 1].transform));
                }
            }
        }

        // Scroll targets of 0.06 or less snap to 0, and 1 or more snap to 1. For example,
        // levelReached 10 has scrollPos 11 × 0.012 = 0.132, used as is, while levelReached 3 has
        // 0.048, which snaps to 0.
        if (levelReached <= -1) {
            this.setMapSnapToCurrentUnlockedLevel(0f);
		} else {
            float scrollPos = levelElements[levelReached].scrollPos;
            Debug.Log ("offsetoffsetoffsetoffsetoffsetoffsetoffsetoffsetoffsetoffsetoffset" + scrollPos);
            if(scrollPos <= 0.06f){
                this.setMapSnapToCurrentUnlockedLevel(0f);
			}else if (scrollPos >= 1.0f) {
				this.setMapSnapToCurrentUnlockedLevel (1f);
			} else {
				this.setMapSnapToCurrentUnlockedLevel (scrollPos);
			}
		}
    }

    public void setMapSnapToCurrentUnlockedLevel(float offset)
    {
        StartCoroutine(CoroutineSetMap(offset));
    }

    IEnumerator CoroutineSetMap(float offset)
    {
        // Waits one frame, so the scroll position is set after this frame's Start work rather than
        // during it.
        yield return null;
        scrollRect.verticalNormalizedPosition = offset;
    }


	void loadLevelMap()
	{
        float _scrollPos = 0;
        // levelReached is clamped to the last index, so later lookups with it stay in range.
        if (levelReached >= levelElements.Length) levelReached = levelElements.Length-1;
		for (int i = 0; i <levelElements.Length; i++) {
			levelElements [i].level = i;
			levelElements [i].gameObject.name = levelElements[i].level.ToString();
			levelElements [i].levelText.text = (levelElements[i].level+1).ToString();
            // The scroll value is cumulative: 0.012 per element for the first 70 elements, then
            // 0.014 each. Element 0 gets 0.012, element 69 gets 0.84 and element 70 gets 0.854.
            if (i >= 70) _scrollPos += 0.014f;
            else _scrollPos += 0.012f;
            levelElements[i].scrollPos = _scrollPos;
            // Elements past levelReached hide their stars and get the disabled sprite. That sprite
            // is set inside the star loop, so an element with no star images keeps its current
            // sprite.
            if (i > this.levelReached) {
				for (int j = 0; j < levelElements [i].stars.Count; j++) {
					levelElements [i].stars [j].gameObject.SetActive (false);
                    levelElements[i].buttonSelectLevel.image.sprite = Singleton<GameManager>.Instance.SpriteCollection.sprDisableBtnSelect;
                }
			} else {
                // The saved star count decides how many of the first star images switch to the
                // active sprite.
                int starEarn = Singleton<PlayerDataManager>.Instance.getStar(levelElements[i].level) ;
                for (int j = 0; j < levelElements [i].stars.Count; j++) {
					if (j < starEarn) {
						levelElements [i].stars [j].sprite = levelElements [i].activedStar;
					}
				}
                levelElements[i].buttonSelectLevel.interactable = true;
            }
		}

        // Unlocks the level after the reached one, unless the reached level is the last element.
        if (levelReached < levelElements.Length - 1)
        {
            levelElements[this.levelReached + 1].buttonSelectLevel.image.sprite = Singleton<GameManager>.Instance.SpriteCollection.sprEnableBtnSelect;
            levelElements[this.levelReached + 1].buttonSelectLevel.interactable = true;
        }
    }

    void LogEvent(string event3rd)
    {
    }

    void GetFriendProgress()
    {
    }
    void processFriend()
    {
        for (int i = 0; i < Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.listUserData.Count; i++)
        {
            // A friend is skipped when they have no level data, when their level count equals
            // levelReached+1, or when their first level's score is zero.
            if (Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.listUserData[i].levels.Count <= 0 || Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.listUserData[i].levels.Count == this.levelReached + 1) continue;
            if (Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.listUserData[i].levels[0].score == 0) continue;
            GameObject newTarget = Instantiate(target.gameObject);
            // A friend's avatar is a copy of the marker, parented to the element at index
            // levels.Count-1.
            newTarget.transform.parent = levelElements[Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.listUserData[i].levels.Count - 1].transform;
            newTarget.transform.localScale = new Vector3(1f, 1f, 1f);
            Vector3 offset = Vector3.zero;
            offset.y += this.avatarPos;
            newTarget.transform.localPosition = offset;
            newTarget.GetComponent<Image>().sprite = Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.friendsPhotoProfiles[Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.listUserData[i].fbid.ToString()].sprite;
        }
        // Moves the marker to the end of its parent's child list, so it draws after its earlier
        // siblings.
        this.target.SetAsLastSibling();
    }

    void OnGetFriendFail(string msg)
    {
    }

    void loadUserFacebookInfo()
    {
        if (Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.IsLoggedIn())
        {
            if (Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.LoggedInUserInfo != null && !Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.LoggedInUserInfo.hasError)
            {
                target.GetComponent<Image>().sprite = Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.userProfilePic.sprite;
                this.avatar.sprite = Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.userProfilePic.sprite;
                this.userName.text = Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.LoggedInUserInfo.Name;
                // timeLoad counts successful profile loads, so the login popup only slides in on
                // the first one.
                if (Singleton<GameManager>.Instance.timeLoad == 0)
                    StartCoroutine(this.showFacebookInfo());
                Singleton<GameManager>.Instance.timeLoad++;
            }
        }
    }

    /// <summary>
    /// After one second the popup slides to y -400. It stays for three seconds, which include its
    /// one-second tween, then slides to -1500.
    /// </summary>
    IEnumerator showFacebookInfo()
    {
        yield return new WaitForSeconds(1f);
        LeanTween.moveLocal(this.LogginPopup, new Vector3(0.0f, -400f, 0.0f), 1f).setEase(LeanTweenType.easeInOutBack);
        yield return new WaitForSeconds(3f);
        LeanTween.moveLocal(this.LogginPopup, new Vector3(0.0f, -1500f, 0.0f), 1f).setEase(LeanTweenType.easeInOutBack);
    }

    public void updatePointerPosition(int level)
    {
        this.openGame(level);
    }

    /// <summary>
    /// Copies each transform's local position, lowered by 60 units.
    /// </summary>
    Vector3[] convertListToArray(List<Transform> list)
    {
        Vector3[] positions = new Vector3[list.Count];
        for (int i = 0; i < positions.Length; i++)
        {
            positions[i] = list [i].localPosition;
            positions[i].y -= 60f;
        }

        return positions;
    }



    void openGame(int level)
    {

        this.isMoving = false;

        // The chosen level is stored in GameManager and saved before the lives check, so it is
        // kept even when the lives popup appears.
        Singleton<GameManager>.Instance.currentPlayLevel = level;
        Singleton<GameManager>.Instance.LevelInfo = Singleton<GameManager>.Instance.levelInfoList[level];
        Singleton<PlayerDataManager>.Instance.saveRecentLevel(level);
        // With no lives and no infinite-lives status, the lives popup shows instead of the level
        // loading.
        if (Singleton<TimerManager>.Instance.lives <= 0 && !Singleton<PlayerDataManager>.Instance.getInfinityLiveStatus())
        {
            GiveLivePopup.GetComponent<PopupGetLive>().Show(true);
        }
        else
        {
            this.waitForLoadLevel();
        }
    }

    IEnumerator waitForLoadLevel(int duration)
    {
        yield return new WaitForSeconds(duration);
        isMoving = false;
        if (Application.isLoadingLevel)
            yield break;
        yield return SceneManager.LoadSceneAsync("GamePlay");
    }

    /// <summary>
    /// Set on the first load request and never cleared here, so repeated clicks start no further
    /// loads.
    /// </summary>
    bool lockk = false;
    void waitForLoadLevel()
    {
        if (!lockk)
        {
            lockk = true;
            Singleton<LoadingManager>.Instance.LoadLevelAsync((int)LoadingManager.SceneIndex.GamePlay);
        }
    }

    /// <summary>
    /// After 1.5 seconds the marker is reparented. SetParent keeps its world position, so tweening
    /// localPosition to the avatar offset over 2.5 seconds slides it from the old level to the new
    /// one.
    /// </summary>
    IEnumerator MoveTarget(Transform targetPos)
    {
        yield return new WaitForSeconds(1.5f);
        Vector3 pos = Vector3.zero;
        pos.y += this.avatarPos;

        target.SetParent(targetPos);
        LeanTween.moveLocal(target.gameObject, pos, 2.5f).setEaseInOutQuad().setOnComplete(() =>
        {
            StartCoroutine(waitForTransition(targetPos));
        });
    }

    /// <summary>
    /// The effect starts 0.25 seconds in and gameplay loads at two seconds. PlayEffect lights the
    /// element at currentPlayLevel, not the transform passed to it.
    /// </summary>
    IEnumerator waitForTransition(Transform parent)
    {
        StartCoroutine(PlayEffect(parent));
        yield return new WaitForSeconds(2f);
        Singleton<LoadingManager>.Instance.LoadLevelAsync((int)LoadingManager.SceneIndex.GamePlay);
    }

	IEnumerator PlayEffect( Transform parent)
	{
        yield return new WaitForSeconds(0.25f);
        Singleton<AudioManager>.Instance.PlayGiftOpen();
        levelElements[Singleton<GameManager>.Instance.currentPlayLevel].Effect.SetActive(true);
    }
}
