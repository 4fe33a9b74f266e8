/*
 * Loads GameManager.currentScene asynchronously behind a fill bar and holds activation until a
 * tween drives the bar to full. Update copies load progress into the bar. The tween started in
 * Load moves the same value to 1 over smoothTime seconds and then lets the scene activate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour {
    public Image LoadingBar;
    public float loadingIndex;

    AsyncOperation ao;
    bool isAdding;
    public float smoothTime = 1f;

	// Use this for initialization
	void Start () {
        StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        ao = SceneManager.LoadSceneAsync(GameManager.Instance.currentScene);
        ao.allowSceneActivation = false;
        // With activation held, Unity reports progress only up to 0.9, so the loop waits for that
        // point. isAdding makes sure the tween starts only once.
        while (ao.progress < 0.89f){
            if (!isAdding)
            {
                isAdding = true;
                LeanTween.value(gameObject, loadingIndex, 1f, smoothTime).setOnUpdate(tweenOnUpdateCallBack).setOnComplete(OnLoadTo09Done);
            }
            yield return null;
        }
        yield return ao;
    }

    private void Update()
    {
        // Once the value reaches about 0.8956, progress is no longer copied and only the tween
        // moves the bar.
        if (loadingIndex >= 0.895555f)
        {
        }
        else
        {
            loadingIndex = ao.progress;
        }
        LoadingBar.fillAmount = loadingIndex;
    }

    void OnLoadTo09Done()
    {
        ao.allowSceneActivation = true;
    }

    void tweenOnUpdateCallBack(float newValue)
    {
        loadingIndex = newValue;
        LoadingBar.fillAmount = loadingIndex;
    }

}
