/*
 * Converts strings to and from Triple DES ciphertext and hashes passwords with SHA-256. Encrypt
 * encodes the text and the key with the system default code page and hashes the key bytes with MD5
 * to get a 16-byte key. It then encrypts in ECB mode with the provider's default PKCS7 padding and
 * returns Base64. Decrypt reverses each step, so both sides need the same key string and the same
 * default encoding. SHA256Encrypt returns the digest as 64 lowercase hex characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace FenviDor.Project
{
    public class Md5EncryptDecryptHelper
    {
        public static string PublicKey = "YOUR_ENCRYPTION_KEY";

        private static byte[] MakeMd5(byte[] original)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            return md5.ComputeHash(original);
        }

        //DES解密函数
        public static string Decrypt(string original, string key)
        {
            return Decrypt(original, key, Encoding.Default);
        }

        private static string Decrypt(string encrypted, string key, Encoding encoding)
        {
            byte[] buffer = System.Convert.FromBase64String(encrypted);
            byte[] keyBuffer = Encoding.Default.GetBytes(key);
            return encoding.GetString(Decrypt(buffer, keyBuffer));
        }

        private static byte[] Decrypt(byte[] encrypted, byte[] key)
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
            // MD5 always yields 16 bytes, a length Triple DES accepts as a key, so a key string of
            // any length works here.
            des.Key = MakeMd5(key);
            des.Mode = CipherMode.ECB;
            return des.CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length);
        }

        //DES加密函数
        public static string Encrypt(string original, string key)
        {
            byte[] buffer = Encoding.Default.GetBytes(original);
            byte[] keyBuffer = Encoding.Default.GetBytes(key);
            return System.Convert.ToBase64String(Encrypt(buffer, keyBuffer));
        }

        private static byte[] Encrypt(byte[] original, byte[] key)
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
            des.Key = MakeMd5(key);
            des.Mode = CipherMode.ECB;
            return des.CreateEncryptor().TransformFinalBlock(original, 0, original.Length);
        }

        /// <summary>
        /// 英文加密为需要保存的加密密码格式
        /// </summary>
        /// <param name="normalTxt"></param>
        /// <returns></returns>
        public static string SHA256Encrypt(string normalTxt)
        {
            byte[] bytValue = Encoding.Default.GetBytes(normalTxt);
            SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();
            byte[] retVal = sha256.ComputeHash(bytValue);

            return Base64To16(retVal);
        }
        private static string Base64To16(byte[] buffer)
        {
            string decrypted = string.Empty;
            for (int i = 0; i < buffer.Length; i++)
            {
                // x2 writes each byte as two lowercase hex digits, for example 10 becomes 0a, so
                // the 32-byte SHA-256 digest gives 64 characters.
                decrypted += buffer[i].ToString("x2");
            }
            return decrypted;
        }
    }
}
