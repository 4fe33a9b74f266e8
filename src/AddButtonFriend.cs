/*
 * Each time the object is enabled, it shows either the invite button or the connect button,
 * depending on whether FbController reports a logged-in session.
 */
using ALLATRO.Sdk.Helper.FacebookHelper;
using UnityEngine;

public class AddButtonFriend : MonoBehaviour {

    public GameObject InviteButton ;

    public GameObject ConnectButton;

    void OnEnable () {
        if (Singleton<FbController>.Instance.IsLoggedIn()) {
            InviteButton.SetActive(true);
            ConnectButton.SetActive(false);
        } else {
            InviteButton.SetActive(false);
            ConnectButton.SetActive(true);
        }
    }
}
