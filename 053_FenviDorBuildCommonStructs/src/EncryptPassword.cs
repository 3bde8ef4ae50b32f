/*
 * Holds a password block sized PasswordSize (64) and writes it in two passes. The raw bytes first
 * go out to take the space. When the context raises WriteCompleted, the same bytes are replaced by
 * an encrypted form built from the total size and checksum. The block comes either from a set
 * string or from random bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using FenviDor.Build.Common.Services;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class EncryptPassword : StructBase
    {
        private string _password;
        private byte[] _data;
        private const int PasswordSize = 64;

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                // Null is stored as an empty string, and _data is rebuilt from the string each
                // time with PasswordSize passed to GetAsciiBytes.
                _password = value ?? string.Empty;
                _data = UsefulExtension.GetAsciiBytes(_password, EncryptPassword.PasswordSize);
            }
        }

        public EncryptPassword()
        {
            _data = new byte[PasswordSize];
        }

        public static EncryptPassword GetRandomPassword()
        {
            EncryptPassword instance = new EncryptPassword();
            using (RNGCryptoServiceProvider rand = new RNGCryptoServiceProvider())
            {
                // Fills the block in place with cryptographic random bytes; _password is left null
                // on such an instance.
                rand.GetBytes(instance._data);
            }
            return instance;
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            
            long passwordPosition = writer.BaseStream.Position;
            writer.Write(_data);

            // The handler seeks back to passwordPosition and overwrites the placeholder, so
            // TotalSize and CheckSum are read only when the event fires. A TotalSize outside int
            // range makes Convert.ToInt32 throw.
            context.WriteCompleted += delegate
            {
                writer.BaseStream.Position = passwordPosition;
                writer.Write(EncryptionService.GetEncryptedPassword(_data, Convert.ToInt32(context.TotalSize), context.CheckSum));
            };
        }
    }
}
