/*
 * Moves between scenes by recording the target scene index in GameManager.currentScene and then
 * loading the shared loading scene. It also holds a coroutine that reports internet reachability,
 * plus progress-bar helpers. These helpers use LeanTween to ease the image fill toward full while
 * an AsyncOperation waits to activate its scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[SingletonAttribute("LoadingManager", false)]

public class LoadingManager:Singleton<LoadingManager>
{
    public GameObject panel;
    AsyncOperation asyncOperation;
    public Image image;
    bool isStartingLoad = false;

    private string message = "Đã tải xong";
    private string function = "SlidePercentage2";
    private string easetype = "easetype";
    private string onupdate = "onupdate";
    private string time = "time";
    private string from = "from";
    private string to = "to";

    public enum SceneIndex { GamePlay = 5 }
    public void LoadLevelAsync(MasterChief.ScenesID scene) { LoadLevelAsync((int)scene); }
    public void LoadLevelAsync(int level)
    {
        bool isLoading = false;
        if (!isLoading)
        {
            isLoading = true;
            // Stored before the loading scene starts, because GameManager's back-button handling
            // branches on currentScene.
            GameManager.Instance.currentScene = level;
            SceneManager.LoadSceneAsync(StringParameters.loadingScene);
        }
    }
    public IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        // Any request error counts as offline, even if some data arrived.
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }
    void Update()
    {
        if(isStartingLoad == true && image.fillAmount < 1f)
        {
            image.fillAmount = asyncOperation.progress / 10;
        }
    }
    IEnumerator Load()
    {
        isStartingLoad = true; 
        
        yield return new WaitForSeconds(0.1f);

        // Unity holds progress at 0.9 while allowSceneActivation is false, so this loop waits for
        // loading to finish before activation is allowed.
        while(asyncOperation.progress < 0.9f)
        {
            // Every half second a new 0.5 s tween runs from the current fill to 1.
            LeanTween.value(gameObject, image.fillAmount, 1f, 0.5f).setOnUpdate(tweenOnUpdateCallBack);
            yield return new WaitForSeconds(0.5f);
        }

        asyncOperation.allowSceneActivation = true;
    }

    void Reset ()
    {
        panel.SetActive(false);
        image.fillAmount = 0f;
    }

    void tweenOnUpdateCallBack(float p)
    {
        image.fillAmount = p;
    }

}
