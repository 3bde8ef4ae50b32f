using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public class EncryptPassword : StructBase
    {
        public EncryptPassword()
        {
            _data = new byte[PasswordSize];
        }

        private string _password;

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value ?? string.Empty;
                // Setting the password keeps _data in step with it, encoded to a fixed 64 bytes. A
                // null value is stored as an empty string.
                _data = _password.GetAsciiBytes(PasswordSize);
            }
        }

        private byte[] _data;

        private const int PasswordSize = 64;

        #region impl IStructBase
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }

            // Reads a fixed 64-byte ASCII block, matching PasswordSize, so the stream always
            // advances 64 bytes.
            reader.ReadString(Encoding.ASCII, node, PasswordSize, "密码", "64字节密码", null, parentId);
        }
        #endregion
    }
}
