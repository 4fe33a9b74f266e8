/*
 * Runs the main menu. On start it plays the roadmap music and sets the Facebook button label:
 * "Connect" when logged out, or "Logout" only once a connectivity check passes. When logged in but
 * offline, it logs out first.
 */
using ALLATRO.Sdk.Helper.FacebookHelper;
using MasterChief;
using UnityEngine;
using UnityEngine.UI;
public class MainMenuManager : MonoBehaviour, IAudio
{
	#region ULTIMATE.TANK
	public ScenesID id;
	public Text facebookStage;
    public PopupInfo pm;

	[SerializeField] GameObject objFB;

	/// <summary>
	/// sceneId is cast to ScenesID, so a UI button can pass the enum's integer value. The label
	/// depends only on the connectivity result, not on whether the login has finished.
	/// </summary>
	public void LoginOrLogoutFacebook(int sceneId)
	{
		if (!Singleton<FbController>.Instance.IsLoggedIn())
		{
			Singleton<FbController>.Instance.Login((ScenesID)sceneId);
			StartCoroutine(Singleton<MCNetworkManager>.Instance.checkInternetConnection((isConnected) => {
				if (isConnected)
				{
					facebookStage.text = "Logout";
				}
				else
				{
					Singleton<FbController>.Instance.Logout();
					facebookStage.text = "Connect";
				}
			}));
		}
		else
		{
            // Being logged in does not log the user out here; the pm popup is shown instead.
            pm.Show(true);
		}
	}
    #endregion

    public void Start()
	{
        Singleton<AudioManager>.Instance.PlayBGMRoadmap();
		if (!Singleton<FbController>.Instance.IsLoggedIn())
		{
			facebookStage.text = "Connect";
		}
		else
		{
			StartCoroutine(Singleton<MCNetworkManager>.Instance.checkInternetConnection((isConnected) => {
				if (isConnected)
				{
					facebookStage.text = "Logout";
				}
				else
				{
					Singleton<FbController>.Instance.Logout();
					facebookStage.text = "Connect";
				}
			}));
		}

		// GetInt returns 0 for a missing key, so on the first launch only, the flag is set to 1
		// and objFB is hidden.
		if (PlayerPrefs.GetInt("Start Game") == 0)
		{
			PlayerPrefs.SetInt("Start Game", 1);
			objFB.SetActive(false);
		}
	}

	public void Login()
	{
		Singleton<FbController>.Instance.Login(id);
	}

	public void PlayGame()
	{
		Singleton<LoadingManager>.Instance.LoadLevelAsync((int)SceneBuilds.LEVEL_SELECTION);
	}

	public void Click_MoregameBTN()
	{
	}

	public void Click_FacebookBTN()
	{
	}

	public void Click_SettingBTN()
	{

	}

	public void PlayButtonClick()
	{
		Singleton<AudioManager>.Instance.PlayButton();
	}

	public void PlayPopupOpen()
	{
	}

	public void PlayPopupClose()
	{
	}

	public void PlayBGM()
	{
	}
}
