/*
 * Writes a time format inline as a 32-bit flag, a 16-bit _sepChar and a 16-bit _res after the base
 * data, eight bytes of its own.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TimeFmt : StructBase
    {
        public uint _flag;
        public ushort _sepChar;
        public ushort _res;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_sepChar);
            writer.Write(_res);
        }
    }
}
