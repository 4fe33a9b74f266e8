using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The studio profile: Init keys DataEncryption, which the ALLATRO PlayerPrefsHelper values use to
/// keep their keys and values unreadable in PlayerPrefs.
/// </summary>
public static class ProfileManager
{
    /// <summary>
    /// Symmetric cipher for stored profile values: AES-256-CBC whose key is the SHA-256 of the
    /// profile id and secret, and whose IV is the first 16 bytes of an HMAC-SHA256 of the plain
    /// text, so the same text always gives the same Base64 output (usable as a PlayerPrefs key)
    /// and a text decrypted with another key is detected.
    /// </summary>
    public sealed class Cipher
    {
        private readonly byte[] key;

        /// <summary>
        /// A cipher keyed from the profile id and secret.
        /// </summary>
        public Cipher(string profileId, string profileSecret)
        {
            using (SHA256 sha = SHA256.Create())
            {
                key = sha.ComputeHash(Encoding.UTF8.GetBytes(profileId + "\n" + profileSecret));
            }
        }

        /// <summary>
        /// Encrypts text into Base64 (IV followed by the cipher text).
        /// </summary>
        public string Encrypt(string plainText)
        {
            byte[] plain = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
            byte[] iv = MakeIV(plain);
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                byte[] cipher = aes.EncryptCbc(plain, iv);
                byte[] result = new byte[iv.Length + cipher.Length];
                Buffer.BlockCopy(iv, 0, result, 0, iv.Length);
                Buffer.BlockCopy(cipher, 0, result, iv.Length, cipher.Length);
                return Convert.ToBase64String(result);
            }
        }

        /// <summary>
        /// Decrypts what Encrypt made with the same key. Returns null for anything else (empty,
        /// not Base64, made with another key), which every value parser rejects.
        /// </summary>
        public string Decrypt(string cipherText)
        {
            try
            {
                byte[] data = Convert.FromBase64String(cipherText ?? string.Empty);
                if (data.Length < 32)
                {
                    return null;
                }
                byte[] iv = new byte[16];
                Buffer.BlockCopy(data, 0, iv, 0, 16);
                byte[] plain;
                using (Aes aes = Aes.Create())
                {
                    aes.Key = key;
                    plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, 16, data.Length - 16), iv);
                }
                return CryptographicOperations.FixedTimeEquals(iv, MakeIV(plain)) ? Encoding.UTF8.GetString(plain) : null;
            }
            catch (FormatException)
            {
                return null;
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        private byte[] MakeIV(byte[] plain)
        {
            byte[] iv = new byte[16];
            Buffer.BlockCopy(HMACSHA256.HashData(key, plain), 0, iv, 0, 16);
            return iv;
        }
    }

    /// <summary>
    /// The cipher set by Init; null before it.
    /// </summary>
    public static Cipher DataEncryption { get; private set; }

    /// <summary>
    /// Sets up the profile: DataEncryption is keyed from profileId and profileSecret, so values
    /// stored under one profile cannot be read under another.
    /// </summary>
    public static void Init(string profileId, string profileSecret)
    {
        DataEncryption = new Cipher(profileId, profileSecret);
    }
}
