/*
 * Persists an arbitrary object in PlayerPrefs as JSON, encrypted through
 * ProfileManager.DataEncryption under the base class's encryptedTag. Set, Save and Load keep the
 * in-memory data and the stored string in step. Loading falls back to the default value when
 * decrypting or parsing throws.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace ALLATRO.Sdk.PlayerPrefsHelper
{
    public class CustomProfileData : BaseProfileDataType<object>
    {
        #region public fields
        public object data { get; private set; }
        #endregion

        #region overridden methods
        public CustomProfileData(string tag, object defaultValue) : base(tag, defaultValue)
        {
        }

        public override void Set(object value)
        {
            // For object this is a reference comparison, so only passing the same instance skips
            // the save.
            if (data != value)
            {
                Save(value);
            }
        }

        public override string ToString()
        {
            return data == null ? string.Empty : data.ToString();
        }

        protected override void Load(object defaultValue)
        {
            data = LoadFromPlayerPrefs(defaultValue);
        }

        protected override void Save(object value)
        {
            data = value;
            SaveToPlayerPrefs(value);
        }

        protected override void InitData(object defaultValue)
        {
            data = defaultValue;
            base.InitData(defaultValue);
        }

        protected override object LoadFromPlayerPrefs(object defaultValue)
        {
            object value;
            try
            {
				var strValue = ProfileManager.DataEncryption.Decrypt(PlayerPrefs.GetString(encryptedTag));
                // Deserializing to object yields Json.NET token types such as JObject, not the
                // type that was saved.
                value = JsonConvert.DeserializeObject<object>(strValue);
            }
            catch
            {
                return defaultValue;
            }
            return value;
        }

        protected override void SaveToPlayerPrefs(object value)
        {
			// A null value updates data but writes nothing, so the previously stored string stays
			// in PlayerPrefs.
			if (value != null) {
				var strData = JsonConvert.SerializeObject (value);
				PlayerPrefs.SetString (encryptedTag, ProfileManager.DataEncryption.Encrypt (strData));
				
			}

        }
        #endregion
    }
}
