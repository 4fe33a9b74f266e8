/*
 * Scene component for trying the tracking service by hand. Each public method sends one call
 * through SdkManager's TrackingManager, using inspector fields or fixed sample values.
 */
using ALLATRO.Sdk.Services.Manager;
using UnityEngine;

namespace ALLATRO.Sdk.Services.Tracking
{
	public class Test : MonoBehaviour
	{
		public string accountName;
		public long accountId;
		public AuthenticationProvider provider;

		public void Init()
		{
			SdkManager.Instance.TrackingManager.SetAccount(accountName, accountId);
		}

		public void LogOpen()
		{
			SdkManager.Instance.TrackingManager.LogOpenAppEvent();
		}

		public void LogLogin()
		{
			SdkManager.Instance.TrackingManager.LogLoginEvent(provider, "Login game abc", "Login in Android");
		}

		public void LogPayment()
		{
			// Revenue 10 in USD, so the server event's amount becomes 10.
			SdkManager.Instance.TrackingManager.LogPaymentEvent("transactionId-123", "Google Play Store", 10, "USD");
		}

		public void LogEvent()
		{
		}
		
		private void OnInitCompleted(bool isInitSuccess)
		{
		}
	}
}
