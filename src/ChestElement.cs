/*
 * Switches a chest's UI between three states (locked, claimed or unclaimed) by choosing which of
 * its child widgets are active.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestElement : MonoBehaviour
{
    public Image Claimed;
    public Button UnClaimed;
    public Button NotUnlucked;

    public float target;
    /// <summary>
    /// The locked flag wins over isClaimed. A claimed chest keeps the unclaimed button active and
    /// also shows the claimed image.
    /// </summary>
    public void SetInfor(bool isNotUnlucked, bool isClaimed = false)
    {
        if(isNotUnlucked)
        {
            UnClaimed.gameObject.SetActive(false);
            Claimed.gameObject.SetActive(false);
            NotUnlucked.gameObject.SetActive(true);
        }
        else if(isClaimed)
        {
            UnClaimed.gameObject.SetActive(true);
            Claimed.gameObject.SetActive(true);
            NotUnlucked.gameObject.SetActive(false);
        }
        else
        {
            UnClaimed.gameObject.SetActive(true);
            Claimed.gameObject.SetActive(false);
            NotUnlucked.gameObject.SetActive(false);
        }
    }

}
