/*
 * Offers Facebook login and image sharing. Enabling pushes the panel's GameObject onto
 * GameManager.backStack. Both actions hide the bottom banner ad before calling FbController: login
 * passes the Loading scene id, and sharing passes shareImage's texture with an empty string.
 */
using ALLATRO.Sdk.Constant;
using ALLATRO.Sdk.Services.Manager;
using ALLATRO.Sdk.Helper.FacebookHelper;
using UnityEngine;

public class SharingPanel : MonoBehaviour
{
    public GameObject ButtonShare, ButtonConnect;
    public Sprite shareImage;
    public int index;
    private void OnEnable() {
        Singleton<GameManager>.Instance.backStack.Push(this.gameObject);
    }

    public void LoginFacebook()
    {
        SdkManager.Instance.AdsManager.HideBanner(AdPosition.BOTTOM);

        Singleton<FbController>.Instance.Login(MasterChief.ScenesID.Loading);
        
    }
    public void ShareFacebook()
    {
        SdkManager.Instance.AdsManager.HideBanner(AdPosition.BOTTOM);

        Singleton<FbController>.Instance.ShareImage(string.Empty, shareImage.texture, null);
    }
}
