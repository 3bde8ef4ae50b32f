/*
 * Holds one user authorization record and writes it as the flag, the name, 8 password bytes, and
 * then two unsigned values. The Password setter keeps the byte form in step with the string. The
 * constructor makes sure the byte buffer exists before any password is set.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class UserAuthLog : StructBase
    {
        public uint _flag;
        private string _name;
        private const int NameSize = 32;

        private string _password;
        private const int PasswordSize = 8;

        public string Password
        {
            get { return _password; }
            set
            {
                // A null value becomes empty, and then the byte form is rebuilt, so _pswd follows
                // the latest assignment.
                _password = value ?? string.Empty;
                _pswd = _password.GetAsciiBytes(PasswordSize);
            }
        }

        private byte[] _pswd;

        public string Name
        {
            get { return _name; }
            set
            {
                // The limit is on encoded bytes under the default encoding, so a 32-byte name
                // passes and a 33-byte name throws.
                if (Encoding.Default.GetBytes(value).Length > NameSize)
                {
                    throw new ArgumentException("Name不能大于" + NameSize);
                }

                _name = value;
            }
        }

        public uint _authVal;
        public uint _escTm;

        public UserAuthLog()
        {
            _pswd = new byte[PasswordSize];
        }


        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(_flag);
            writer.Write(Name, NameSize);
            // Writes the raw bytes with no length prefix.
            writer.Write(_pswd);
            writer.Write(_authVal);
            writer.Write(_escTm);
        }
    }
}
