using ALLATRO.Sdk.Helper.FacebookHelper;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lives popup: spend gold on unlimited lives, or log in and ask friends for lives.
/// </summary>
public class PopupGetLive : UICanvas
{
    [SerializeField]
    private Text facebookStage;

    [SerializeField]
    private PopupSendFriendInvite invitePopup;

    public GameObject buttonASk;
    public PopupGetGold goldPanel;
    


    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();
        if (!Singleton<FbController>.Instance.IsLoggedIn())
        {
            facebookStage.text = "Connect";
        }
        else facebookStage.text = "Ask Friends";

        // At 5 or more lives the Ask button is hidden. Below 5 it is shown.
        if (Singleton<TimerManager>.Instance.lives >= 5)
            buttonASk.SetActive(false);
        else
            buttonASk.SetActive(true);
    }

    /// <summary>
    /// Repeats OnEnableCanvas so the label and button are also correct when the GameObject is
    /// enabled directly.
    /// </summary>
    private void OnEnable()
    {
        if (!Singleton<FbController>.Instance.IsLoggedIn())
        {
            facebookStage.text = "Connect";
        }
        else facebookStage.text = "Ask Friends";


        if (Singleton<TimerManager>.Instance.lives >= 5)
            buttonASk.SetActive(false);
        else
            buttonASk.SetActive(true);
    }

    public void purchaseInfinityLive()
    {

        // Does nothing while unlimited lives are active, so gold is not charged again during a
        // running period.
        if (!Singleton<PlayerDataManager>.Instance.getInfinityLiveStatus())
        {
            // If addGold(-100) returns false, no unlimited lives are granted and the gold store
            // opens instead.
            bool check = Singleton<PlayerDataManager>.Instance.addGold(-100);
            if (check)
            {
                Singleton<PurchaseManager>.Instance.initInfinity(true,
                Singleton<PurchaseManager>.Instance.infinityDuration);
            }
            else
            {
                goldPanel.Show();
            }

            TimerInstance[] timers = FindObjectsOfType<TimerInstance>();

            for (int i = 0; i < timers.Length; i++)
            {
            }
        }
    }

    public void receiveInfinityLive(float timeDuration)
    {
        // An incoming grant is ignored, not stacked, while unlimited lives are already active.
        if (!Singleton<PlayerDataManager>.Instance.getInfinityLiveStatus())
        {
            Singleton<PurchaseManager>.Instance.initInfinity(true, timeDuration);
        }
    }

    public void InviteOrLoginFacebook()
    {
        // When logged out, this button logs in with the Loading scene. When logged in, it opens
        // the invite popup and logs the ask-lives click.
        if (!Singleton<FbController>.Instance.IsLoggedIn())
        {
            Singleton<FbController>.Instance.Login(MasterChief.ScenesID.Loading);
        }
        else
        {
            invitePopup.Show();

            Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.Social_Tracking, StringParameters.User_Request, StringParameters.AskLives_Click);
        }
    }

    public override void Show(bool isShown)
    {
        base.Show(isShown);

        if (!isShown)
        {
            // hide banner here
            ALLATRO.Sdk.Services.Manager.SdkManager.Instance.AdsManager.HideBanner();
        }
        else
        {
            
        }
    }
}
