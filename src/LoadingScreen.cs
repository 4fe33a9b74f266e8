/*
 * Shows a random tip sprite and a fill bar while the next scene loads asynchronously. A first-time
 * player is sent to level selection at level 0 with the first level info; anyone else goes to
 * GameManager.currentScene. Activation is held until Load sees progress reach 0.9, and the bar is
 * tweened toward full in the meantime.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour
{
    AsyncOperation asyncOperation;
    public Image image;
    public Image tippingStatus;
    string message = "Đã tải xong";
    string function = "SlidePercentage2";
    string easetype = "easetype";
    string onupdate = "onupdate";
    string time = "time";
    string from = "from";
    string to = "to";

    // Use this for initialization
    void Start()
    {
        // The integer Random.Range excludes its upper bound, so any index of tippingSprites can be
        // picked. An empty array would throw.
        tippingStatus.sprite = GameManager.Instance.tippingSprites[Random.Range(0, GameManager.Instance.tippingSprites.Length)];
        if (IsCheckFirstLogin())
        {
            Helper.isFirstLogin = true;
            GameManager.Instance.currentPlayLevel = 0;
            GameManager.Instance.currentScene = (int)MasterChief.SceneBuilds.LEVEL_SELECTION;
            GameManager.Instance.LevelInfo = GameManager.Instance.levelInfoList[0];
            asyncOperation = SceneManager.LoadSceneAsync((int)MasterChief.SceneBuilds.LEVEL_SELECTION);
        }
        else
        {
            asyncOperation = SceneManager.LoadSceneAsync(GameManager.Instance.currentScene);
        }
        asyncOperation.allowSceneActivation = false;
        StartCoroutine(Load(asyncOperation));
    }

    IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator Load(AsyncOperation operation)
    {
        while (operation.progress < 0.9f)
        {
            // Every half second, a new 0.5-second tween starts from the current fill toward 1, so
            // the bar keeps advancing while loading continues.
            LeanTween.value(gameObject, image.fillAmount, 1f, 0.5f).setOnUpdate(tweenOnUpdateCallBack);
            yield return new WaitForSeconds(0.5f);
        }
        operation.allowSceneActivation = true;
    }

    void tweenOnUpdateCallBack(float p)
    {
        image.fillAmount = p;
    }

    bool IsCheckFirstLogin()
    {
        // Counts as a first login only when Helper.IsFirstLogin() is true, isLoggedInFacebookOnce
        // is false and userJsonScore is empty.
        if (Helper.IsFirstLogin() == false || PlayerDataManager.Instance.isLoggedInFacebookOnce() || PlayerDataManager.Instance.userJsonScore.Count > 0)
        {
            return false;
        }
        else
        {
            // The check also writes 1 under CHECK_FIRST_LOGIN, but only on the true path.
            PlayerPrefs.SetInt(Helper.CHECK_FIRST_LOGIN, 1);
            return true;
        }
    }

}
