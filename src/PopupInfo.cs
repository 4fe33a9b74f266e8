using System.Collections;
using UnityEngine;

public class PopupInfo : UICanvas
{
    public bool isAtScene = false;

    private void Start()
    {
        // With isAtScene true the popup waits to be shown by other code. Otherwise it shows itself
        // on Start.
        if(!isAtScene)
            Show();
    }

    public void Close()
    {
        StartCoroutine(waitForDestroy());
    }

    IEnumerator waitForDestroy()
    {
        Show(false);

        // Show(false) gets 0.4 s before the object is destroyed.
        yield return new WaitForSeconds(0.4f);
        Destroy(gameObject);
    }

    public void LogoutFacebook()
    {
        Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.Logout(MasterChief.ScenesID.Loading);
    }
}
