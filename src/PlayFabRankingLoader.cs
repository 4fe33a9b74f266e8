using Cat;
using System.Collections.Generic;
using ALLATRO.Sdk.Helper.FacebookHelper;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a friends' high-score list for the current level from Firebase, followed by an invite
/// button at the end.
/// </summary>
public class PlayFabRankingLoader : MonoBehaviour {

    public CanvasGroup canvasGroup;
    public GameObject FriendItem;
    public GameObject AddButton;
    public GameObject Content;
    public ScrollRect rectScroll;
    public PopupSendFriendInvite inviteFriend;
    public bool isPrestart;

    private void OnEnable()
    {
        if (Singleton<FbController>.Instance.IsLoggedIn())
        {
            ExecuteCloudScriptFriendList();
        }
        else
        {
            // A player who is not logged in sees only the invite button.
            var inviteButton = Instantiate(AddButton);
            inviteButton.SetActive(true);
            inviteButton.transform.parent = Content.transform;
            inviteButton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            if (canvasGroup)
            {
                // With a CanvasGroup present, the list scrolls to its right end and the group
                // becomes fully visible.
                rectScroll.horizontalNormalizedPosition = 1.0f;
                canvasGroup.alpha = 1;
            }
        }
    }

    public void ExecuteCloudScriptFriendList()
    {
        List<string> lstFbID = new List<string>(Singleton<FbController>.Instance.ListFacebookFriendID);
        // The cached fbid is added to the query so that the player's own score is fetched along
        // with the friends' scores.
        string fbidcache = PlayerPrefs.GetString("fbidcache", string.Empty);
        if (!string.IsNullOrEmpty(fbidcache))
        {
            lstFbID.Add(fbidcache);
        }

        if (isPrestart)
        {
            // Both branches query the top 10 for the current level; only the handler for the
            // result differs.
            FirebaseDB.Instance.GetHighScoreAtLevel(lstFbID, Singleton<GameManager>.Instance.currentPlayLevel, 10, 
                (callback) =>
                {
                    OnPreStartLoadRanking(callback);
                });
        }
        else
        {
            FirebaseDB.Instance.GetHighScoreAtLevel(lstFbID,  Singleton<GameManager>.Instance.currentPlayLevel, 10, 
                (callback) =>
                {
                    OnCompleteLoadingRanking(callback);
                });
        }
    }

    void OnPreStartLoadRanking(List<UserDataFlatten> fjd)
    {
        // A null result leaves the list empty, with no invite button either.
        if (fjd == null)
        {
            return;
        }
        var rank = 0;
        for (int i = 0; i < fjd.Count; i++)
        {
            // Entries with a score of 0 are skipped and do not use up a rank number, so ranks stay
            // consecutive.
            if (fjd[i].score== 0) continue;
            rank++;
            var go = Instantiate(FriendItem);
            go.transform.parent = Content.transform;
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            var data = go.GetComponent<ItemFriendScore>();
            data.score.text = fjd[i].score.ToString();
            data.rank.text = rank.ToString();

            // The player's own row uses the logged-in profile; any other fbid is looked up in the
            // friends' photo and name dictionaries.
            if (fjd[i].fbid == Singleton<FbController>.Instance.LoggedInUserInfo.Id)
            {
                data.avatar.sprite = Singleton<FbController>.Instance.userProfilePic.sprite;
                data.displayName.text = Singleton<FbController>.Instance.LoggedInUserInfo.Name;
            }
            else
            {
                data.avatar.sprite = Singleton<FbController>.Instance.friendsPhotoProfiles[fjd[i].fbid].sprite;
                data.displayName.text = Singleton<FbController>.Instance.friendsNames[fjd[i].fbid];
            }
        }
        
        var inviteButton = Instantiate(AddButton);
        inviteButton.SetActive(true);
        inviteButton.transform.parent = Content.transform;
        inviteButton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        if (canvasGroup)
        {
            rectScroll.horizontalNormalizedPosition = 1.0f;
            canvasGroup.alpha = 1;
        }
    }
    void OnCompleteLoadingRanking(List<UserDataFlatten> fjd)
    {
        if (fjd == null)
        {
            return;
        }

        for (var i = 0; i < fjd.Count; i++)
        {
            // The player's stored best is raised to the score just earned, so the list includes
            // the current game before it is sorted.
            if (fjd[i].fbid == Singleton<FbController>.Instance.LoggedInUserInfo.Id &&
                Singleton<GameController>.Instance.Score > fjd[i].score)
            {
                fjd[i].score = Singleton<GameController>.Instance.Score;
                break;
            }
        }
        
        // Bubble sort in descending order of score; it does fjd.Count-1 passes over every adjacent
        // pair.
        for (var i = 0; i <= fjd.Count- 2; i++)
        {
            for (var j = 0; j <= fjd.Count - 2; j++)
            {
                if (fjd[j].score < fjd[j + 1].score)
                {
                    var temp = fjd[j + 1];
                    fjd[j + 1] = fjd[j];
                    fjd[j] = temp;
                }
            }
        }
        
        // Only the top 10 are kept; example: with 14 entries, indices 13 down to 10 are removed.
        var countDisplay = (10 > fjd.Count) ? fjd.Count : 10;
        
        for (var i = fjd.Count -1; i >= countDisplay; i--)
        {
            fjd.RemoveAt(i);
        }

        var rank = 0;
        for (int i = 0; i < fjd.Count; i++)
        {
            if (fjd[i].score== 0) continue;
            rank++;
            var go = Instantiate(FriendItem);
            go.transform.parent = Content.transform;
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            var data = go.GetComponent<ItemFriendScore>();
            data.score.text = fjd[i].score.ToString();
            data.rank.text = rank.ToString();

            if (fjd[i].fbid == Singleton<FbController>.Instance.LoggedInUserInfo.Id)
            {
                data.avatar.sprite = Singleton<FbController>.Instance.userProfilePic.sprite;
                data.displayName.text = Singleton<FbController>.Instance.LoggedInUserInfo.Name;
            }
            else
            {
                data.avatar.sprite = Singleton<FbController>.Instance.friendsPhotoProfiles[fjd[i].fbid].sprite;
                data.displayName.text = Singleton<FbController>.Instance.friendsNames[fjd[i].fbid];
            }
        }

        var inviteButton = Instantiate(AddButton);
        inviteButton.SetActive(true);
        inviteButton.transform.parent = Content.transform;
        inviteButton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        if (canvasGroup)
        {
            rectScroll.horizontalNormalizedPosition = 1.0f;
            canvasGroup.alpha = 1;
        }
    }

}
