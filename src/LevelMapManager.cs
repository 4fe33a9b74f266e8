/*
 * Starts the roadmap music when the scene starts and forwards the IAudio button and popup sounds
 * to AudioManager.
 */
using UnityEngine;


public class LevelMapManager : MonoBehaviour,IAudio
{
    [SerializeField] private PopupGetLive popupGetLive;
    // Use this for initialization
    void Start () {
		PlayBGM();


        // Helper.isShowAskLive is consumed here: it is cleared before the lives popup opens, so
        // the popup appears once for each time the flag is set.
        if (Helper.isShowAskLive)
        {
            Helper.isShowAskLive = false;
            popupGetLive.Show(true);

        }
    }

    public void PlayBGM()
    {
        Singleton<AudioManager>.Instance.PlayBGMRoadmap();
    }

    public void PlayButtonClick()
    {
        Singleton<AudioManager>.Instance.PlayButton();
    }

    public void PlayPopupClose()
    {
        Singleton<AudioManager>.Instance.PlayPopupClose();

    }

    public void PlayPopupOpen()
    {
        Singleton<AudioManager>.Instance.PlayPopupOpen();

    }
}
