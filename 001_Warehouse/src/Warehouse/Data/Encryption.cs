using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Warehouse.Data
{
    /// <summary>
    /// Encryption of stored secrets: one-way codes for passwords (<see cref="Encrypt"/>),
    /// reversible texts for encrypted settings (<see cref="EncryptString"/>, with the
    /// program's key or with a key file) and byte arrays with a given transform.
    /// </summary>
    public static class Encryption
    {
        /// <summary>
        /// Gives the program's own key for settings stored without a key file.
        /// </summary>
        private const string ProgramKeyText = "Warehouse.Data.Encryption";

        /// <summary>
        /// The one-way code of <paramref name="text"/> (base64 of its SHA-256), which is what is
        /// stored for a password. The same text always gives the same code.
        /// </summary>
        public static string Encrypt(string text)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)));
        }

        /// <summary>
        /// <paramref name="text"/> encrypted with the key kept in <paramref name="keyFile"/>, or
        /// with the program's key when no key file is given: base64 of the IV and the cipher text.
        /// </summary>
        public static string EncryptString(string text, string keyFile = null)
        {
            using (Aes aes = CreateAes(keyFile))
            {
                aes.GenerateIV();
                byte[] cipher = EncryptArray(Encoding.UTF8.GetBytes(text ?? string.Empty), aes.CreateEncryptor());
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
                return Convert.ToBase64String(result);
            }
        }

        /// <summary>
        /// The text that <see cref="EncryptString"/> encrypted with the same key.
        /// </summary>
        /// <exception cref="CryptographicException">the text was not encrypted with this key</exception>
        public static string DecryptString(string text, string keyFile = null)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            byte[] data;
            try
            {
                data = Convert.FromBase64String(text);
            }
            catch (FormatException ex)
            {
                throw new CryptographicException("The text is not an encrypted value.", ex);
            }

            using (Aes aes = CreateAes(keyFile))
            {
                int ivLength = aes.BlockSize / 8;
                if (data.Length < ivLength)
                    throw new CryptographicException("The text is not an encrypted value.");

                byte[] iv = new byte[ivLength];
                byte[] cipher = new byte[data.Length - ivLength];
                Buffer.BlockCopy(data, 0, iv, 0, ivLength);
                Buffer.BlockCopy(data, ivLength, cipher, 0, cipher.Length);
                aes.IV = iv;
                return Encoding.UTF8.GetString(DecryptArray(cipher, aes.CreateDecryptor(), false));
            }
        }

        /// <summary>
        /// <paramref name="data"/> run through <paramref name="encryptor"/>.
        /// </summary>
        public static byte[] EncryptArray(byte[] data, ICryptoTransform encryptor)
        {
            if (data == null)
                return null;
            if (encryptor == null)
                throw new ArgumentNullException(nameof(encryptor));

            return Transform(data, encryptor);
        }

        /// <summary>
        /// <paramref name="data"/> run through <paramref name="decryptor"/>. When the data cannot
        /// be decrypted the result is null, or with <paramref name="suppressErrors"/> false the
        /// error is thrown.
        /// </summary>
        public static byte[] DecryptArray(byte[] data, ICryptoTransform decryptor, bool suppressErrors = true)
        {
            if (data == null)
                return null;
            if (decryptor == null)
                throw new ArgumentNullException(nameof(decryptor));

            try
            {
                return Transform(data, decryptor);
            }
            catch (CryptographicException)
            {
                if (suppressErrors)
                    return null;

                throw;
            }
        }

        private static byte[] Transform(byte[] data, ICryptoTransform transform)
        {
            using (transform)
            using (MemoryStream output = new MemoryStream())
            {
                using (CryptoStream stream = new CryptoStream(output, transform, CryptoStreamMode.Write))
                {
                    stream.Write(data, 0, data.Length);
                    stream.FlushFinalBlock();
                }

                return output.ToArray();
            }
        }

        /// <summary>
        /// AES with a 256 bit key: the SHA-256 of the key file's content, or of the program's
        /// key text.
        /// </summary>
        private static Aes CreateAes(string keyFile)
        {
            byte[] keySource = string.IsNullOrEmpty(keyFile)
                ? Encoding.UTF8.GetBytes(ProgramKeyText)
                : File.ReadAllBytes(keyFile);

            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
                aes.Key = sha.ComputeHash(keySource);

            return aes;
        }
    }
}
