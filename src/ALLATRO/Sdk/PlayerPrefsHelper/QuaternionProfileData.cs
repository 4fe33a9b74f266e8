/*
 * Stores a Quaternion in PlayerPrefs as encrypted text holding four comma-separated floats in x,
 * y, z, w order. It uses the same Set, Save and Load flow as the other profile data types.
 * SaveToPlayerPrefs writes the text, and LoadFromPlayerPrefs splits it back at the commas. Any
 * parse failure falls back to the default value.
 */
using System.Globalization;
using UnityEngine;

namespace ALLATRO.Sdk.PlayerPrefsHelper
{
    public class QuaternionProfileData : BaseProfileDataType<Quaternion>
    {
        #region public fields
        public Quaternion data { get; private set; }
        #endregion

        #region overridden methods

        public static implicit operator Quaternion(QuaternionProfileData quaternionProfileData)
        {
            return quaternionProfileData.data;
        }

        public QuaternionProfileData(string tag, Quaternion defaultValue) : base(tag, defaultValue)
        {
        }



        public override void Set(Quaternion value)
        {
            // Unity's quaternion inequality compares by dot product with a small tolerance, so a
            // rotation almost equal to the current one is not saved.
            if (data != value)
            {
                Save(value);
            }
        }

        public override string ToString()
        {
            return data.ToString();
        }

        protected override void Load(Quaternion defaultValue)
        {
            data = LoadFromPlayerPrefs(defaultValue);
        }

        protected override void Save(Quaternion value)
        {
            data = value;
            SaveToPlayerPrefs(value);
        }

        protected override void InitData(Quaternion defaultValue)
        {
            data = defaultValue;
            base.InitData(defaultValue);
        }



        protected override Quaternion LoadFromPlayerPrefs(Quaternion defaultValue)
        {
            Quaternion value;
            string stringValue = ProfileManager.DataEncryption.Decrypt(PlayerPrefs.GetString(encryptedTag));
            try
            {
                int start = 0;
                int end = 0;
                // Each value lies between two commas. For "1,2,3,4", x runs from 0 to the comma at
                // 1, y from 2 to the comma at 3, z from 4 to the comma at 5, and w from 6 to the
                // end of the 7-character string.
                end = stringValue.IndexOf(',');
                float valueX = float.Parse(stringValue.Substring(start, end - start), CultureInfo.InvariantCulture);
                start = end;
                end = stringValue.IndexOf(',', start + 1);
                float valueY = float.Parse(stringValue.Substring(start + 1, end - start - 1), CultureInfo.InvariantCulture);
                start = end;
                end = stringValue.IndexOf(',', start + 1);
                float valueZ = float.Parse(stringValue.Substring(start + 1, end - start - 1), CultureInfo.InvariantCulture);
                start = end;
                // The last value has no comma after it, so its end is the string length.
                end = stringValue.Length;
                float valueW = float.Parse(stringValue.Substring(start + 1, end - start - 1), CultureInfo.InvariantCulture);
                value = new Quaternion(valueX, valueY, valueZ, valueW);
            }
            catch
            {
                // A missing comma makes IndexOf return -1 and Substring throw; text that is not a
                // number also throws. Both cases end here with the default value.
                return defaultValue;
            }
            return value;
        }


        protected override void SaveToPlayerPrefs(Quaternion value)
        {
            // Floats are formatted with the invariant culture (a dot before the decimals), so the
            // commas only separate the values whatever the device's culture.
            PlayerPrefs.SetString(encryptedTag, ProfileManager.DataEncryption.Encrypt(value.x.ToString(CultureInfo.InvariantCulture) + "," + value.y.ToString(CultureInfo.InvariantCulture) + "," + value.z.ToString(CultureInfo.InvariantCulture) + "," + value.w.ToString(CultureInfo.InvariantCulture)));
        }
        #endregion
    }
}
