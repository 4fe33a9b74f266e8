/*
 * Keeps the account name and id that tracking events carry; both are loaded from PlayerPrefs at
 * construction and persisted by SaveAccount.
 */
using UnityEngine;

namespace ALLATRO.Sdk.Services.Tracking
{
    public class AccountInfo
    {
        public string accountName { get; private set; }

        public long accountId { get; private set; }

        public AccountInfo()
        {
            try
            {
                accountName = PlayerPrefs.GetString("ALLATRO.Sdk.Tracking_AccountName", SystemInfo.deviceName);
                // With nothing cached, the id is 1. If the stored text fails to parse, the
                // exception is swallowed after the name is set, leaving the id at 0.
                accountId = long.Parse(PlayerPrefs.GetString("ALLATRO.Sdk.Tracking_AccountId", "1"));
            }
            catch (System.Exception)
            {
            }
        }


        public void SaveAccount(string accountName, long accountId)
        {
            this.accountName = accountName;
            this.accountId = accountId;

            PlayerPrefs.SetString("ALLATRO.Sdk.Tracking_AccountName", accountName);
            PlayerPrefs.SetString("ALLATRO.Sdk.Tracking_AccountId", accountId.ToString());
            // Flushes the preferences to disk now instead of waiting for the application to quit.
            PlayerPrefs.Save();
        }
    }
}
