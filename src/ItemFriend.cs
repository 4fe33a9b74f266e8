/*
 * One friend row in a list, holding the friend's id, name, avatar and a selection toggle, and
 * showing which kind of life request it stands for.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemFriend : MonoBehaviour
{
    public string friendId;
    public Text friendName;
    public Image friendAvatar;
    public Toggle toggle;

    [SerializeField] private GameObject commingLive;
    [SerializeField] private GameObject askedLive;

    public int liveType;
    public void SetType(string data)
    {
        // Only the exact string "livesend" selects type 1. Any other value, including null or
        // different casing, falls through to type 2.
        if(data == "livesend")
        {
            liveType = 1; //Friends give live
            commingLive.SetActive(true);
            askedLive.SetActive(false);
        }
        else
        {
            liveType = 2; //Friends ask you live
            commingLive.SetActive(false);
            askedLive.SetActive(true);
        }
    } 
}
