/*
 * Provides static helpers for string encryption and hashing. Encrypt and Decrypt use TripleDES in
 * ECB mode, with the key being the MD5 hash of the key string, and pass text through Base64.
 * RsaKey creates an RSA key pair and writes each half to an XML file through the two Create…Xml
 * methods. RsaEncrypt and RsaDecrypt take those XML key strings. GetHash returns a Base64 MD5
 * digest. Every method is self-contained and keeps no state between calls.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FenviDor.Macro
{
    public class MacroEncrypt
    {
        public static string PublicKey = "MACRO_KEY_PLACEHOLDER";             // 公钥
        /// <summary>
        /// Both key paths are relative, so they resolve against the process's current working
        /// directory, not the project location.
        /// </summary>
        public static string PublicKeyPath = @"Settings\PublicKey.xml";      // 公钥路径
        public static string PrivateKeyPath = @"Settings\PrivateKey.xml";    // 私钥路径

        /// <summary>
        ///     获得密钥
        /// </summary>
        private static byte[] MakeMd5(byte[] original)
        {
            // MD5 always gives 16 bytes, which TripleDES accepts as a key. Key strings of any
            // length therefore work, including an empty one.
            var hashmd5 = new MD5CryptoServiceProvider();
            return (hashmd5.ComputeHash(original));
        }

        /// <summary>
        ///     解密方法
        /// </summary>
        public static string Decrypt(string original, string key)
        {
            // Text is decoded with the system default code page, so a string only round-trips when
            // both sides use the same code page as Encrypt.
            return Decrypt(original, key, Encoding.Default);
        }

        /// <summary>
        ///     解密方法
        /// </summary>
        private static string Decrypt(string encrypted, string key, Encoding encoding)
        {
            // The input must be valid Base64 of whole 8-byte blocks. Otherwise FromBase64String or
            // the decryptor throws, and nothing is caught here.
            byte[] buff = Convert.FromBase64String(encrypted);
            byte[] kb = Encoding.Default.GetBytes(key);
            return encoding.GetString(Decrypt(buff, kb));
        }

        /// <summary>
        ///     解密方法
        /// </summary>
        private static byte[] Decrypt(byte[] encrypted, byte[] key)
        {
            // ECB encrypts each 8-byte block on its own, so no IV is needed. Decrypt and Encrypt
            // only have to share the key and mode to match.
            var tdes = new TripleDESCryptoServiceProvider
                           {
                               Key = MakeMd5(key),
                               Mode = CipherMode.ECB
                           };
            return tdes.CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length);
        }

        /// <summary>
        ///     加密方法
        /// </summary>
        public static string Encrypt(string original, string key)
        {
            // Plain text and key both become bytes in the default code page. The cipher bytes are
            // padded to a multiple of 8 and then Base64-encoded, so 5 bytes of text give 8 cipher
            // bytes, which become 12 Base64 characters.
            byte[] buff = Encoding.Default.GetBytes(original);
            byte[] kb = Encoding.Default.GetBytes(key);
            return Convert.ToBase64String(Encrypt(buff, kb));
        }

        /// <summary>
        ///     加密方法
        /// </summary>
        private static byte[] Encrypt(byte[] original, byte[] key)
        {
            var tdes = new TripleDESCryptoServiceProvider
                           {
                               Key = MakeMd5(key),
                               Mode = CipherMode.ECB
                           };
            return tdes.CreateEncryptor().TransformFinalBlock(original, 0, original.Length);
        }



        /// <summary>
        /// 生成秘钥
        /// </summary>
        public static void RsaKey(string privateKeyPath, string publicKeyPath)
        {
            try
            {
                // A new provider generates a fresh key pair. ToXmlString(true) includes the
                // private parameters, while ToXmlString(false) holds only modulus and exponent.
                // Any failure is rethrown as InvalidDataException carrying only the message.
                var provider = new RSACryptoServiceProvider();
                CreatePrivateKeyXml(privateKeyPath, provider.ToXmlString(true));
                CreatePublicKeyXml(publicKeyPath, provider.ToXmlString(false));
            }
            catch (Exception ex)
            {
                throw new InvalidDataException(ex.Message);
            }
        }

        /// <summary>
        /// 计算字符串的MD5数字签名
        /// </summary>
        /// <param name="mStrSource">源字符串</param>
        public static string GetHash(string mStrSource)
        {
            HashAlgorithm md = HashAlgorithm.Create("MD5");

            // The text is hashed as GB2312 bytes, so the same string in another encoding gives a
            // different digest.
            byte[] hashBytes = Encoding.GetEncoding("GB2312").GetBytes(mStrSource);

            // HashAlgorithm.Create returns null for an unknown name, in which case the result is
            // empty. Otherwise the 16-byte digest always becomes 24 Base64 characters.
            if (md != null) return Convert.ToBase64String(md.ComputeHash(hashBytes));
            return string.Empty;
        }


        /// <summary>
        /// 公钥加密
        /// </summary>
        public static string RsaEncrypt(string xmlPublicKey, string mStrEncryptString)
        {
            string strEncrypt;
            try
            {
                var provider = new RSACryptoServiceProvider();
                provider.FromXmlString(xmlPublicKey);
                // Text becomes UTF-16 bytes and is padded with PKCS#1 v1.5 (false means no OAEP).
                // With the default 1024-bit key, the limit is 128 − 11 = 117 bytes, so at most 58
                // characters.
                byte[] encryptBytes = new UnicodeEncoding().GetBytes(mStrEncryptString);
                //  KeySize要大于encryptBytes的length
                strEncrypt = Convert.ToBase64String(provider.Encrypt(encryptBytes, false));
            }
            catch (Exception ex)
            {
                throw new InvalidDataException(ex.Message);
            }

            return strEncrypt;
        }

        /// <summary>
        /// 私钥解密
        /// </summary>
        public static string RsaDecrypt(string xmlPrivateKey, string mStrDecryptString)
        {
            string mStrDecrypt;
            try
            {
                var provider = new RSACryptoServiceProvider();
                provider.FromXmlString(xmlPrivateKey);
                byte[] decryptBytes = Convert.FromBase64String(mStrDecryptString);
                // Padding must match RsaEncrypt (false), and the bytes are read back as UTF-16. A
                // wrong key or mismatched data surfaces as InvalidDataException.
                byte[] decryptBytesArr = provider.Decrypt(decryptBytes, false);
                mStrDecrypt = new UnicodeEncoding().GetString(decryptBytesArr);
            }
            catch (Exception ex)
            {
                throw new InvalidDataException(ex.Message);
            }

            return mStrDecrypt;
        }
        /// <summary>
        /// 生成公钥xml文件
        /// </summary>
        public static void CreatePublicKeyXml(string path, string publickey)
        {
            try
            {
                // FileMode.Create makes a new file or truncates an existing one, so earlier keys
                // are overwritten. Any failure becomes InvalidOperationException naming the path.
                var fs = new FileStream(path, FileMode.Create);
                var sw = new StreamWriter(fs);
                sw.WriteLine(publickey);
                sw.Close();
                fs.Close();
            }
            catch (Exception)
            {
                throw new InvalidOperationException(string.Format("{0} write failed", path));
            }
        }
        /// <summary>
        /// 生成私钥xml文件
        /// </summary>
        public static void CreatePrivateKeyXml(string path, string privatekey)
        {
            try
            {
                var fs = new FileStream(path, FileMode.Create);
                var sw = new StreamWriter(fs);
                sw.WriteLine(privatekey);
                sw.Close();
                fs.Close();
            }
            catch
            {
                throw new InvalidOperationException(string.Format("{0} write failed", path));
            }
        }
    }
}
