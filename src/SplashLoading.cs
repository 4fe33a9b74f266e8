/*
 * Loads the main menu in the background with activation held back, so the splash stays up until
 * progress reaches 0.9, where Unity waits for activation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashLoading : MonoBehaviour
{
    private AsyncOperation asyncOperation;
    public Image image;
    public Image tippingStatus;

    private void Start ()
    {
        asyncOperation = SceneManager.LoadSceneAsync ((int)MasterChief.ScenesID.MainMenu);
        asyncOperation.allowSceneActivation = false;
        StartCoroutine (Load (asyncOperation));
    }

    System.Collections.IEnumerator Load (AsyncOperation operation)
    {
        while (operation.progress < 0.9f) {
            // Each 0.5 s pass starts a new tween from the current fill toward 1 while loading
            // continues.
            LeanTween.value (gameObject, image.fillAmount, 1f, 0.5f)
                .setOnUpdate (tweenOnUpdateCallBack);
            yield return new WaitForSeconds (0.5f);
        }
        operation.allowSceneActivation = true;
    }

    private void tweenOnUpdateCallBack (float fill)
    {
        image.fillAmount = fill;
    }
}
