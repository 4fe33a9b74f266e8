/*
 * Fills a horizontal strip with friend scores when it is enabled. If the player is logged into
 * Facebook, it gathers friend ids plus a cached id and asks FirebaseDB for high scores at the
 * current level. The callback adds one FriendItem per nonzero score and then the invite button.
 * Without a login, only the invite button is added. The prestart path shows rows in the order
 * received. The other path first raises the player's row to the current game score, sorts the rows
 * descending and keeps the top 10.
 */
using Cat;
using System.Collections.Generic;
using ALLATRO.Sdk.Helper.FacebookHelper;
using UnityEngine;
using UnityEngine.UI;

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
            // Not logged in: no score query is made, and the strip holds only the invite button.
            var inviteButton = Instantiate(AddButton);
            inviteButton.SetActive(true);
            // Reparenting this way keeps world scale, so localScale is reset to 1 right after.
            inviteButton.transform.parent = Content.transform;
            inviteButton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // Scrolling to the right end and showing the group happen only when a canvasGroup is
            // assigned.
            if (canvasGroup)
            {
                rectScroll.horizontalNormalizedPosition = 1.0f;
                canvasGroup.alpha = 1;
            }
        }
    }

    public void ExecuteCloudScriptFriendList()
    {
        // Copies the friend list so that adding the cached id does not change FbController's list.
        List<string> lstFbID = new List<string>(Singleton<FbController>.Instance.ListFacebookFriendID);
        // A nonempty cached id is appended without checking whether it is already in the list.
        string fbidcache = PlayerPrefs.GetString("fbidcache", string.Empty);
        if (!string.IsNullOrEmpty(fbidcache))
        {
            lstFbID.Add(fbidcache);
        }

        if (isPrestart)
        {
            // Both branches send the same request and differ only in the callback that handles the
            // rows.
            FirebaseDB.Instance.GetHighScoreAtLevel(lstFbID, Singleton<GameManager>.Instance.currentPlayLevel, 10, 
                (result) =>
                {
                    OnPreStartLoadRanking(result);
                });
        }
        else
        {
            FirebaseDB.Instance.GetHighScoreAtLevel(lstFbID,  Singleton<GameManager>.Instance.currentPlayLevel, 10, 
                (result) =>
                {
                    OnCompleteLoadingRanking(result);
                });
        }
    }

    void OnPreStartLoadRanking(List<UserDataFlatten> rows)
    {
        if (rows == null)
        {
            return;
        }
        // rank counts only the rows that are shown, so for scores 50, 0, 30 the ranks shown are 1
        // and 2.
        var rank = 0;
        for (int i = 0; i < rows.Count; i++)
        {
            if (rows[i].score== 0) continue;
            rank++;
            var go = Instantiate(FriendItem);
            go.transform.parent = Content.transform;
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            var data = go.GetComponent<ItemFriendScore>();
            data.score.text = rows[i].score.ToString();
            data.rank.text = rank.ToString();

            // The logged-in user's row takes the profile picture and name from FbController; every
            // other row is looked up by fbid in the friends dictionaries.
            if (rows[i].fbid == Singleton<FbController>.Instance.LoggedInUserInfo.Id)
            {
                data.avatar.sprite = Singleton<FbController>.Instance.userProfilePic.sprite;
                data.displayName.text = Singleton<FbController>.Instance.LoggedInUserInfo.Name;
            }
            else
            {
                data.avatar.sprite = Singleton<FbController>.Instance.friendsPhotoProfiles[rows[i].fbid].sprite;
                data.displayName.text = Singleton<FbController>.Instance.friendsNames[rows[i].fbid];
            }
        }
        
        // The invite button is added after all rows, so it sits at the end of the strip.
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
    void OnCompleteLoadingRanking(List<UserDataFlatten> rows)
    {
        if (rows == null)
        {
            return;
        }

        // Only the first row matching the user is changed, and only upward: a stored 120 with a
        // game score of 150 becomes 150.
        for (var i = 0; i < rows.Count; i++)
        {
            if (rows[i].fbid == Singleton<FbController>.Instance.LoggedInUserInfo.Id &&
                Singleton<GameController>.Instance.Score > rows[i].score)
            {
                rows[i].score = Singleton<GameController>.Instance.Score;
                break;
            }
        }
        
        // Bubble sort in descending order of score; it does rows.Count-1 passes over every adjacent
        // pair.
        for (var i = 0; i <= rows.Count- 2; i++)
        {
            for (var j = 0; j <= rows.Count - 2; j++)
            {
                // The strict comparison never swaps equal scores, so ties keep their received
                // order.
                if (rows[j].score < rows[j + 1].score)
                {
                    var temp = rows[j + 1];
                    rows[j + 1] = rows[j];
                    rows[j] = temp;
                }
            }
        }
        
        // countDisplay is min(10, rows.Count).
        var countDisplay = (10 > rows.Count) ? rows.Count : 10;
        
        // Removes from the end backwards so the remaining indices stay valid; 13 rows lose indices
        // 12, 11 and 10.
        for (var i = rows.Count -1; i >= countDisplay; i--)
        {
            rows.RemoveAt(i);
        }

        var rank = 0;
        for (int i = 0; i < rows.Count; i++)
        {
            // Zero scores left in the top 10 are skipped, so fewer than 10 items can appear.
            if (rows[i].score== 0) continue;
            rank++;
            var go = Instantiate(FriendItem);
            go.transform.parent = Content.transform;
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            var data = go.GetComponent<ItemFriendScore>();
            data.score.text = rows[i].score.ToString();
            data.rank.text = rank.ToString();

            if (rows[i].fbid == Singleton<FbController>.Instance.LoggedInUserInfo.Id)
            {
                data.avatar.sprite = Singleton<FbController>.Instance.userProfilePic.sprite;
                data.displayName.text = Singleton<FbController>.Instance.LoggedInUserInfo.Name;
            }
            else
            {
                data.avatar.sprite = Singleton<FbController>.Instance.friendsPhotoProfiles[rows[i].fbid].sprite;
                data.displayName.text = Singleton<FbController>.Instance.friendsNames[rows[i].fbid];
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
