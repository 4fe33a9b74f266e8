using System.Globalization;
using UnityEngine;

namespace ALLATRO.Sdk.PlayerPrefsHelper
{
    /// <summary>
    /// Stores an int as encrypted text.
    /// </summary>
    public class IntProfileData : BaseProfileDataType<int>
    {
        /// <summary>
        /// The current value.
        /// </summary>
        public int data { get; protected set; }

        /// <summary>
        /// Loads the value stored under tag, or stores defaultValue.
        /// </summary>
        public IntProfileData(string tag, int defaultValue) : base(tag, defaultValue)
        {
        }

        /// <summary>
        /// Stores value when it differs from the current one.
        /// </summary>
        public override void Set(int value)
        {
            if (data != value)
            {
                Save(value);
            }
        }

        /// <summary>
        /// Reads the stored value.
        /// </summary>
        protected override void Load(int defaultValue)
        {
            data = LoadFromPlayerPrefs(defaultValue);
        }

        /// <summary>
        /// Keeps and stores value.
        /// </summary>
        protected override void Save(int value)
        {
            data = value;
            SaveToPlayerPrefs(value);
        }

        /// <summary>
        /// Keeps and stores the default.
        /// </summary>
        protected override void InitData(int defaultValue)
        {
            data = defaultValue;
            base.InitData(defaultValue);
        }

        /// <summary>
        /// Decrypts and parses the stored text; defaultValue when it cannot be read.
        /// </summary>
        protected override int LoadFromPlayerPrefs(int defaultValue)
        {
            int value;
            string text = ProfileManager.DataEncryption.Decrypt(PlayerPrefs.GetString(encryptedTag));
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Encrypts and stores value as invariant text.
        /// </summary>
        protected override void SaveToPlayerPrefs(int value)
        {
            PlayerPrefs.SetString(encryptedTag, ProfileManager.DataEncryption.Encrypt(value.ToString(CultureInfo.InvariantCulture)));
        }
    }
}
