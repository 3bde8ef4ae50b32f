/*
 * Writes a flag, then the _name byte block inline at the array's length with no prefix; the
 * constructor sizes it to 256.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class FileFilter : StructBase
    {
        public uint _flag;
        public byte[] _name;

        public FileFilter()
        {
            _name = new byte[256];
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_name);
        }
    }
}
