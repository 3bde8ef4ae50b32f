using System.Security.Cryptography;
using FenviDor.Project;
using Xunit;

namespace FenviDor.Tests.Framework
{
    /// <summary>The project password (007): the project file is encrypted with a key made from the password, and the
    /// password is kept as its SHA-256 hex digest.</summary>
    public class ProjectPasswordTests
    {
        const string ProjectFile = "<FsProjectDto><Name>Line 3</Name></FsProjectDto>";

        [Fact]
        public void ProjectFileEncryptedWithThePasswordDecryptsWithItOnly()
        {
            var key = Md5EncryptDecryptHelper.Encrypt(Md5EncryptDecryptHelper.PublicKey, "secret1");
            var encrypted = Md5EncryptDecryptHelper.Encrypt(ProjectFile, key);

            Assert.NotEqual(ProjectFile, encrypted);
            Assert.Equal(ProjectFile, Md5EncryptDecryptHelper.Decrypt(encrypted, key));
            var otherKey = Md5EncryptDecryptHelper.Encrypt(Md5EncryptDecryptHelper.PublicKey, "secret2");
            string wrong = null;
            try
            {
                wrong = Md5EncryptDecryptHelper.Decrypt(encrypted, otherKey);
            }
            catch (CryptographicException)
            {
            }
            Assert.NotEqual(ProjectFile, wrong);
        }

        [Fact]
        public void StoredPasswordIsItsSha256Digest()
        {
            var stored = Md5EncryptDecryptHelper.SHA256Encrypt("secret1");

            Assert.Equal("5b11618c2e44027877d0cd0921ed166b9f176f50587fc91e7534dd2946db77d6", stored);
            Assert.NotEqual(stored, Md5EncryptDecryptHelper.SHA256Encrypt("secret2"));
        }
    }
}
