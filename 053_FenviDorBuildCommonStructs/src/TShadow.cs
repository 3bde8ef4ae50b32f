/*
 * Writes a shadow inline as its Offset point followed by the 32-bit _c value, with no references;
 * the constructor creates Offset so a new shadow can be written at once.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TShadow : StructBase
    {
        public Point Offset { get; private set; }
        public uint _c;

        public TShadow()
        {
            Offset = new Point();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(Offset, context);
            writer.Write(_c);
        }
    }
}
