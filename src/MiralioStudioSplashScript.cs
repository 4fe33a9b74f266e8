/*
 * Runs once when the app starts. It keeps the screen awake, plays the splash movie, sets up the
 * profile service and logs whether the device is online. After the movie, it sends the player to
 * the main menu, going through Facebook login if they have logged in before.
 */
using System.Collections;
using ALLATRO.Sdk.Helper.FacebookHelper;
using MasterChief;
using UnityEngine;

public class MiralioStudioSplashScript : MonoBehaviour
{
    public GameObject Indicator;
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        StartCoroutine(PlaySplash());
		ProfileManager.Init ("YOUR_PROFILE_ID", "YOUR_PROFILE_SECRET");

		StartCoroutine (checkInternetConnection((isConnected) => {
			if (isConnected)
			{
				Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.Social_Tracking, StringParameters.Network_Tracking, StringParameters.On_Connect);
			}
			else
			{
				Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.Social_Tracking, StringParameters.Network_Tracking, StringParameters.Off_Connect);
			}
		}));
    }

	static System.Action<bool> mx;
	IEnumerator checkInternetConnection(System.Action<bool> action)
	{
		// The device counts as online only if a request to this fixed address comes back without
		// an error. Any error reports it as offline.
		WWW www = new WWW("http://google.com");
		yield return www;
		if (www.error != null)
		{
			action(false);
		}
		else
		{
			action(true);
		}
	}

	IEnumerator PlaySplash()
	{
		// On handheld devices this call pauses Unity while the movie plays, so the routing below
		// waits until the movie ends or input cancels it.
		Handheld.PlayFullScreenMovie("G2mobile.mp4", Color.clear, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
		yield return new WaitForSeconds(0.1f);

		bool isLoggedOnce = Singleton<PlayerDataManager>.Instance.isLoggedInFacebookOnce();
		// Players who have logged in to Facebook before reach the main menu through
		// LoginFromSplash. Everyone else loads it directly.
		if (isLoggedOnce)
		{
			Singleton<FbController>.Instance.LoginFromSplash(ScenesID.MainMenu);
		}else
		{
			Singleton<LoadingManager>.Instance.LoadLevelAsync(ScenesID.MainMenu);
		}
	}
}
