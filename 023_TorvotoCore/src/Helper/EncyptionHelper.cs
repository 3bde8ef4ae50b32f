// Torvoto.Helper.EncyptionHelper: the RSA decryption of a saved cloud-account password, as the silent logins of
// the International and AI macro editor commands call it (they send the saved text as it is when it throws).
using System;
using System.Security.Cryptography;

namespace Torvoto.Helper
{
    /// <summary>
    /// Decrypts a Base64 RSA cipher text (PKCS#1 v1.5 padding) with a private key in the XML form of
    /// RSA.ToXmlString(true), giving the UTF-8 text. The sources name no key of the product: without one it throws,
    /// and the callers take the saved password as plain text.
    /// </summary>
    public static class EncyptionHelper
    {
        public static string RSADecrypt(string content, string privateKey = null)
        {
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }
            if (string.IsNullOrEmpty(privateKey))
            {
                throw new ArgumentNullException(nameof(privateKey), "No private key to decrypt with.");
            }

            using (var provider = new RSACryptoServiceProvider())
            {
                provider.FromXmlString(privateKey);
                return System.Text.Encoding.UTF8.GetString(provider.Decrypt(Convert.FromBase64String(content), false));
            }
        }
    }
}
