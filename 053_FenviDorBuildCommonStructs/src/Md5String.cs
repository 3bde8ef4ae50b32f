/*
 * Writes the _data byte block inline after base.Write, at the array's own length with no prefix;
 * the constructor sizes it to PasswordSize (32).
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class Md5String : StructBase
    {
        public byte[] _data;
        private const int PasswordSize = 32;

        public Md5String()
        {
            _data = new byte[PasswordSize];
        }


        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(_data);
        }
    }
}
