/*
 * Writes a flag followed by the raw password bytes. The setter turns null into an empty string and
 * rebuilds those bytes, and the constructor fills them with 8 zeros so Write works before any
 * password is set.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 日志查看权限
    /// </summary>
    [System.Serializable]
    public partial class UserGrdLog : StructBase
    {
        public uint _flag;
        private string _password;

        private const int PasswordSize = 8;

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value ?? string.Empty;
                _pswd = _password.GetAsciiBytes(PasswordSize);
            }
        }

        private byte[] _pswd;

        public UserGrdLog()
        {
            _pswd = new byte[PasswordSize];
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(_flag);
            writer.Write(_pswd);
        }
    }
}
