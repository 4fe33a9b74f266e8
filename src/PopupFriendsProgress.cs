/*
 * Runs a popup that shows how many of the player's Facebook friends play the game and lets the
 * player claim one reward chest per friend-count tier. When enabled, it fetches user records for
 * the Facebook friend IDs from FirebaseDB. The number returned becomes _friendAmount, which sets
 * the progress bar and turns on the buttons for tiers that are reached but not yet claimed.
 * ClaimReward marks a tier as done, grants its reward, shows the reward panel and saves the claim.
 * Both paths finish by refreshing the badge that counts unclaimed chests.
 */
using Cat;
using System.Collections.Generic;
using ALLATRO.Sdk.Helper.FacebookHelper;
using ALLATRO.Sdk.Services.Manager;
using MasterChief;
using UnityEngine;
using UnityEngine.UI;

public class PopupFriendsProgress : UICanvas
{
    public Image progress;
    public float range;
    public GameObject btnConnect; //active when not login by fb
    public GameObject btnInvite; //active when logged in by fb
    public GameObject PanelReward;
    public List<GameObject> listReward;
    public List<Button> listBtnReward;
    public PopupGetLive getLive;
    public Text friendAmount;
    public int _friendAmount;
    public SharingPanel sharingPanel;
    public GameObject NotifyPanel;
    public Text NotifyText;
    public int numberOfChestUnclaimed = 0; //chest can claim reward
    /// <summary>
    /// Friend counts needed for each reward tier, indexed like listBtnReward and listReward. For
    /// example, 12 friends reaches tiers 0, 1 and 2 (1, 5 and 10).
    /// </summary>
    private int[] rewardDevide = new int[6] { 1, 5, 10, 20, 35, 50 };

    /// <summary>
    /// Switches between the connect and invite buttons by login state. While logged in, it draws
    /// the progress bar from whatever _friendAmount already holds, and the FirebaseDB callback in
    /// OnEnable later refreshes it.
    /// </summary>
    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();
        OnOpenOrClick(true);

        if (FbController.Instance.IsLoggedIn())
        {
            GetFriendProgress();
            btnInvite.SetActive(true);
            btnConnect.SetActive(false);
            friendAmount.gameObject.SetActive(true);
        }
        else
        {
            btnConnect.SetActive(true);
            btnInvite.SetActive(false);
            friendAmount.gameObject.SetActive(false);
        }

        // Runs the connectivity check as a coroutine. If it reports no connection, the popup hides
        // itself and the no-connection info popup is shown instead.
        StartCoroutine(LoadingManager.Instance.checkInternetConnection(result =>
        {
             if (!result)
             {
                 this.Show(false);
                 GameManager.Instance.ShowPopupInfo(PopupNotify.ENoConnection); // No internet
             }
        })); // no internet popup

    }

    /// <summary>
    /// The friend count, the enabled reward buttons and the badge are all set in the asynchronous
    /// FirebaseDB callback, so they stay stale until it returns.
    /// </summary>
    private void OnEnable()
    {
        // isLocking stays true until the callback has finished updating the UI.
        isLocking = true;
        FirebaseDB.Instance.GetUsersData(FbController.Instance.ListFacebookFriendID, result =>
        {
            if (result != null)
            {
                _friendAmount = result.Count;
                if (FbController.Instance.IsLoggedIn())
                {
                    GetFriendProgress();
                    btnInvite.SetActive(true);
                    btnConnect.SetActive(false);
                    friendAmount.gameObject.SetActive(true);
                }
                else
                {
                    btnConnect.SetActive(true);
                    btnInvite.SetActive(false);
                    friendAmount.gameObject.SetActive(false);
                }
                // Recounted from zero on each fetch, so claimable chests are not added to the
                // count left from an earlier opening.
                numberOfChestUnclaimed = 0;
                if (FbController.Instance.IsLoggedIn())
                {
                    // Indexes rewardDevide with the same i, so listBtnReward must not hold more
                    // than six buttons.
                    for (int i = 0; i < listBtnReward.Count; i++)
                    {
                        if (_friendAmount >= rewardDevide[i])
                        {

                            if (PlayerDataManager.Instance.getFriendRewardProgresAtIndex(i) == false)
                            {
                                listBtnReward[i].interactable = true;
                                numberOfChestUnclaimed++;
                            }
                            // Logged for every tier reached, whether or not it is already claimed.
                            PlayerDataManager.Instance.LogEvent(StringParameters.BonusGame_Balance, StringParameters.Friends_Progress_Gift, StringParameters.Friends_Progress_Gift_Available_ + rewardDevide[i]);
                        }
                    }
                }
              
                PlayerDataManager.Instance.LogEvent(StringParameters.Social_Tracking, StringParameters.User_Friends, StringParameters.Friends_01, _friendAmount);
            }
            else
            {
                // A null result is treated like being logged out: only the connect button shows.
                btnConnect.SetActive(true);
                btnInvite.SetActive(false);
                friendAmount.gameObject.SetActive(false);
            }
            isLocking = false;

            // Runs on both branches. After a null result it shows whatever numberOfChestUnclaimed
            // held before this fetch.
            NotifyUpdate(numberOfChestUnclaimed);
        });
    }

    void GetFriendProgress()
    {
        // range is a float, so this is float division. For example, 12 friends with range 50 gives
        // 0.24.
        progress.fillAmount = _friendAmount / range;
        friendAmount.text = _friendAmount + " friends joined the game";
    }

    /// <summary>
    /// Does nothing for a tier that is already claimed, apart from refreshing the badge. The
    /// button's interactable state is not changed here.
    /// </summary>
    public void ClaimReward(int level)
    {
        if (FbController.Instance.IsLoggedIn())
        {
            if (PlayerDataManager.Instance.getFriendRewardProgresAtIndex(level) == false)
            {
                // Lowered before the reward is granted, so the badge shown below already reflects
                // this claim.
                numberOfChestUnclaimed--;
                sharingPanel.index = level;
                updateFriendInviteReward(level);
                PanelReward.SetActive(true);
                listReward[level].SetActive(true);
                // Stores the claim remotely by the logged-in user's Id and tier. The progress flag
                // set in updateFriendInviteReward is the one checked before claiming.
                FirebaseDB.Instance.SaveInviteData(FbController.Instance.LoggedInUserInfo.Id, level, null);
            }
        }
        NotifyUpdate(numberOfChestUnclaimed);
    }

    void updateFriendInviteReward(int level)
    {
        // rewardDevide[level] is read before the switch, so a level outside 0–5 throws here before
        // any reward is given.
        PlayerDataManager.Instance.LogEvent(StringParameters.BonusGame_Balance, StringParameters.Friends_Progress_Gift, StringParameters.Friends_Progress_Gift_Got_ + rewardDevide[level]);
        PlayerDataManager.Instance.setFriendRewardProgressToDone(level);
        // Each tier grants a fixed reward: lives, gold, a booster or an infinite-live period.
        switch (level)
        {
            case 0:
                PlayerDataManager.Instance.giveLive(1);
                break;
            case 1:
                PlayerDataManager.Instance.addGold(10);
                break;
            case 2:
                PlayerDataManager.Instance.updateBooster(3, 1);
                break;
            case 3:
                PlayerDataManager.Instance.addGold(15);
                break;
            case 4:
                getLive.receiveInfinityLive(21600f);
                break;
            case 5:
                PlayerDataManager.Instance.addGold(50);
                break;
        }
    }

    public override void Show(bool isShown)
    {
        base.Show(isShown);
        // Hiding the popup also hides the ad banner with argument 1.
        if (isShown == false)
        {
            SdkManager.Instance.AdsManager.HideBanner(1);
        }
    }

    public void LoginFacebook()
    {
        FbController.Instance.Login(ScenesID.Loading);
    }

    public void OnOpenOrClick(bool isOpen)
    {
    }

    public void NotifyUpdate(int numberOfChest)
    {
        // The badge shows only for a positive count, so zero or a negative count hides it.
        if (numberOfChest > 0)
        {
            NotifyPanel.SetActive(true);
            NotifyText.text = numberOfChest.ToString();
        }
        else
            NotifyPanel.SetActive(false);
    }
}
