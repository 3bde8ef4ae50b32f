// Torvoto.Helper.EncyptionHelper: the RSA decryption of a saved cloud-account password, as the silent logins of
// the International and AI macro editor commands call it (they send the saved text as it is when it throws).
namespace Torvoto.Helper
{
    /// <summary>
    /// Decrypts a Base64 RSA cipher text with a private key in the XML form of RSA.ToXmlString(true), through the
    /// program's own RSA pair (042's MacroEncrypt). The project holds no key of the product: without one it throws,
    /// and the callers take the saved password as plain text.
    /// </summary>
    public static class EncyptionHelper
    {
        public static string RSADecrypt(string content, string privateKey = null)
        {
            return FenviDor.Macro.MacroEncrypt.RsaDecrypt(privateKey, content);
        }
    }
}
