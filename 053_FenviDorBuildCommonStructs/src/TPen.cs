/*
 * Writes a pen inline as a 16-bit flag, a 16-bit width and the 32-bit _c value after the base
 * data.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TPen : StructBase
    {
        public ushort _flag;
        public ushort _width;
        public uint _c;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(_flag);
            writer.Write(_width);
            writer.Write(_c);
        }
    }
}
