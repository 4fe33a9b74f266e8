using UnityEngine;
using UnityEngine.UI;

public class PopupGetSetting : UICanvas
{
    public string EULA_URL = "https://google.com";
    public string POLICY_URL = "https://google.com";

    public GameObject musicOn;
    public GameObject musicOff;

    public GameObject seOn;
    public GameObject seOff;

    public Text facebookStage;

    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();
        // Reuses OnEnable so the toggles and the label reflect saved settings each time the canvas
        // opens.
        OnEnable();
    }

    private void OnEnable()
    {
        // Exactly one object of each On/Off pair is active, matching the stored BGM and SE flags.
        if (Singleton<PlayerDataManager>.Instance.getBGM())
        {
            musicOn.SetActive(true);
            musicOff.SetActive(false);
        }
        else
        {
            musicOn.SetActive(false);
            musicOff.SetActive(true);
        }

        if (Singleton<PlayerDataManager>.Instance.getSE())
        {
            seOn.SetActive(true);
            seOff.SetActive(false);
        }
        else
        {
            seOn.SetActive(false);
            seOff.SetActive(true);
        }

        if (!Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.IsLoggedIn())
        {
            facebookStage.text = "Connect";
        }
        else facebookStage.text = "Logout";
    }

    /// <summary>
    /// sceneId is cast to MasterChief.ScenesID, so the button must pass a valid scene index. The
    /// label reads "Connect" after either branch.
    /// </summary>
    public void LoginOrLogoutFacebook(int sceneId)
    {
        if (!Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.IsLoggedIn()) {
            facebookStage.text = "Connect";
            Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.Login((MasterChief.ScenesID) sceneId);
        }
        else
        {
            facebookStage.text = "Connect";
            Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.Logout((MasterChief.ScenesID)sceneId);
        }
    }

    /// <summary>
    /// The argument passed to AudioController is the inverse of the method name: TurnOn passes
    /// false, TurnOff passes true.
    /// </summary>
    public void TurnOnSFX() {
        AudioController.TurnOnOrOffSFX(false);
        Singleton<PlayerDataManager>.Instance.saveSE(true);
    }

    public void TurnOffSFX()
    {
        AudioController.TurnOnOrOffSFX(true);
        Singleton<PlayerDataManager>.Instance.saveSE(false);
    }

    public void TurnOnMusic()
    {
        AudioController.TurnOnOrOffMusic(false);
        Singleton<PlayerDataManager>.Instance.saveBGM(true);
    }

    public void TurnOffMusic()
    {
        AudioController.TurnOnOrOffMusic(true);
        Singleton<PlayerDataManager>.Instance.saveBGM(false);
    }  

    public void OpenEULAPage()
    {
        Application.OpenURL(EULA_URL);
    }

    public void OpenPolicyPage()
    {
        Application.OpenURL(POLICY_URL);
    }

    /// <summary>
    /// Restoring purchases is left entirely to PaymentManager.
    /// </summary>
    public void RestoreProduct()
    {
        ALLATRO.Sdk.Services.Payment.PaymentManager.instance.RestorePurchases();
    }
}
