/*
 * Keeps a DateTime in memory and in PlayerPrefs as an encrypted string, using the same Set, Save
 * and Load flow as the other profile data types. The implicit conversion lets the object be used
 * wherever a DateTime is expected.
 */
using UnityEngine;
using System;

namespace ALLATRO.Sdk.PlayerPrefsHelper
{
    public class DateTimeProfileData : BaseProfileDataType<DateTime>
    {
        #region public fields
        public DateTime data { get; private set; }
        #endregion

        #region overridden methods

        public static implicit operator DateTime(DateTimeProfileData dateTimeProfileData)
        {
            return dateTimeProfileData.data;
        }

        public DateTimeProfileData(string tag, DateTime defaultValue) : base(tag, defaultValue)
        {
        }

        public override void Set(DateTime value)
        {
            if (data != value)
            {
                Save(value);
            }
        }

        public override string ToString()
        {
            return data.ToString();
        }

        protected override void Load(DateTime defaultValue)
        {
            data = LoadFromPlayerPrefs(defaultValue);
        }

        protected override void Save(DateTime value)
        {
            data = value;
            SaveToPlayerPrefs(value);
        }

        protected override void InitData(DateTime defaultValue)
        {
            data = defaultValue;
            base.InitData(defaultValue);
        }



        protected override DateTime LoadFromPlayerPrefs(DateTime defaultValue)
        {

            DateTime value;
            try
            {
                var strData = ProfileManager.DataEncryption.Decrypt(PlayerPrefs.GetString(encryptedTag));
                // Parse uses the current culture, matching the ToString in SaveToPlayerPrefs; a
                // string that does not parse returns defaultValue.
                value = DateTime.Parse(strData);
            }
            catch
            {
                return defaultValue;
            }
            return value;
        }


        protected override void SaveToPlayerPrefs(DateTime value)
        {
            // The default ToString format stops at whole seconds, so a time with 250 milliseconds
            // reads back without them. The DateTime Kind is not stored either.
            PlayerPrefs.SetString(encryptedTag, ProfileManager.DataEncryption.Encrypt(value.ToString()));
        }
        #endregion
    }
}
