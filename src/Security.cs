/*
 * Encrypt and Decrypt are inverses built on the same CreateAes, so a line decrypts to its text
 * only with the same key string.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace MacMBoxExport
{
    /*Line encoding of the config file: AES keyed with the MD5 of the key, ECB, PKCS7, Base64 text*/
    public class Security
    {
        public static String Encrypt(String strText, String strKey)
        {
            using (Aes aes = CreateAes(strKey))
            {
                byte[] inputBytes = Encoding.UTF8.GetBytes(strText);
                // PKCS7 pads to whole 16-byte blocks: 5 UTF-8 bytes become 16 bytes and 24 Base64
                // characters, and exactly 16 bytes become 32 bytes and 44 characters.
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(inputBytes, 0, inputBytes.Length));
            }
        }

        public static String Decrypt(String strText, String strKey)
        {
            using (Aes aes = CreateAes(strKey))
            {
                // Invalid Base64 throws a FormatException. A wrong key usually ends in a
                // CryptographicException from the padding check.
                byte[] inputBytes = Convert.FromBase64String(strText);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(inputBytes, 0, inputBytes.Length));
            }
        }

        private static Aes CreateAes(String strKey)
        {
            Aes aes = Aes.Create();
            // MD5 always yields 16 bytes, so this is AES-128 whatever the length of strKey.
            aes.Key = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strKey));
            // ECB uses no IV, so the same text and key always give the same Base64 line.
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }
    }
}
