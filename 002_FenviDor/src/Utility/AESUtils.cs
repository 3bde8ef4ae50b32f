/*
 * Encrypts and decrypts strings with AES-128 (Rijndael with 128-bit blocks) in ECB mode with zero
 * padding, and carries the ciphertext as Base64. Both methods build the key from the password in
 * the same way, so AESDecrypt recovers only text that AESEncrypt produced with the same password.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace FenviDor.Utility
{
    public class AESUtils
    {
        /// <summary>
        /// AES加密
        /// </summary>
        /// <param name="text"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static string AESEncrypt(string text, string password)
        {
            // The key is the password's UTF-8 bytes fitted into 16 bytes. A 3-byte password "abc"
            // fills bytes 0-2 and leaves 13 zero bytes, while a 20-byte password keeps only its
            // first 16 bytes.
            var passwordBuffer = Encoding.UTF8.GetBytes(password);
            var keyBuffer = new byte[16];
            var len = passwordBuffer.Length;
            if (len > keyBuffer.Length)
            {
                len = keyBuffer.Length;
            }
            Array.Copy(passwordBuffer, keyBuffer, len);
            var cryptDes = new RijndaelManaged
            {
                Mode = CipherMode.ECB,
                Padding = PaddingMode.Zeros,
                KeySize = 128,
                BlockSize = 128,
                Key = keyBuffer
            }.CreateEncryptor();

            var textBuffer = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(cryptDes.TransformFinalBlock(textBuffer,0,textBuffer.Length));
        }

        /// <summary>
        /// AES 解密
        /// </summary>
        /// <param name="text"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static string AESDecrypt(string text, string password)
        {
            var buffer = Convert.FromBase64String(text);
            var passwordBuffer = Encoding.UTF8.GetBytes(password);
            var keyBuffer = new byte[16];
            var len = passwordBuffer.Length;
            if (len > keyBuffer.Length)
            {
                len = keyBuffer.Length;
            }
            Array.Copy(passwordBuffer, keyBuffer, len);
            var encodedBuffer = new RijndaelManaged
            {
                Mode = CipherMode.ECB,
                Padding = PaddingMode.Zeros,
                KeySize = 128,
                BlockSize = 128,
                Key = keyBuffer
            }.CreateDecryptor().TransformFinalBlock(buffer,0,buffer.Length);
            // Zero padding adds NUL bytes up to the next 16-byte boundary, so they are trimmed
            // after decoding. Any NUL characters that ended the original text are removed as well.
            return Encoding.UTF8.GetString(encodedBuffer).TrimEnd('\0');
        }
    }
}
