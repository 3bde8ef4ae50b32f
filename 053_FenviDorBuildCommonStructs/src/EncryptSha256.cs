/*
 * Writes the _pswd byte block inline after base.Write, at the array's own length with no prefix;
 * the constructor sizes it to 32.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class EncryptSha256 : StructBase
    {
        public byte[] _pswd;


        public EncryptSha256()
        {
            _pswd = new byte[32];
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(_pswd);
        }
    }
}
