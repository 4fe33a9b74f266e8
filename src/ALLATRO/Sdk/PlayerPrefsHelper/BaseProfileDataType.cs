using UnityEngine;

namespace ALLATRO.Sdk.PlayerPrefsHelper
{
    /// <summary>
    /// A value of type T kept encrypted in PlayerPrefs under its encrypted tag. It is loaded when
    /// stored already, otherwise the default is stored. Needs ProfileManager.Init first.
    /// </summary>
    public abstract class BaseProfileDataType<T>
    {
        /// <summary>
        /// The PlayerPrefs key: the tag encrypted with ProfileManager.DataEncryption.
        /// </summary>
        protected string encryptedTag;

        /// <summary>
        /// Loads the stored value of tag, or stores defaultValue when there is none.
        /// </summary>
        protected BaseProfileDataType(string tag, T defaultValue)
        {
            encryptedTag = ProfileManager.DataEncryption.Encrypt(tag);
            if (PlayerPrefs.HasKey(encryptedTag))
            {
                Load(defaultValue);
            }
            else
            {
                InitData(defaultValue);
            }
        }

        /// <summary>
        /// Changes the value and stores it.
        /// </summary>
        public abstract void Set(T value);

        /// <summary>
        /// Reads the stored value into the object (defaultValue when it cannot be read).
        /// </summary>
        protected abstract void Load(T defaultValue);

        /// <summary>
        /// Keeps value in the object and stores it.
        /// </summary>
        protected abstract void Save(T value);

        /// <summary>
        /// First use of the tag: stores defaultValue.
        /// </summary>
        protected virtual void InitData(T defaultValue)
        {
            SaveToPlayerPrefs(defaultValue);
        }

        /// <summary>
        /// Reads and decrypts the stored value; defaultValue when it cannot be read.
        /// </summary>
        protected abstract T LoadFromPlayerPrefs(T defaultValue);

        /// <summary>
        /// Encrypts and stores value.
        /// </summary>
        protected abstract void SaveToPlayerPrefs(T value);
    }
}
