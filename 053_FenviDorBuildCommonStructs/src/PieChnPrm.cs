/*
 * Serializes a pie-chart channel's settings inline after base.Write. It writes _flag and _nDecs as
 * 4-byte values, then a brush and a font through context-aware overloads, with no references.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class PieChnPrm:StructBase
    {
        public uint _flag;
        public uint _nDecs;

        public TBrush _brh;
        public TFont _ft;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(_flag);
            writer.Write(_nDecs);
            writer.Write(_brh, context);
            writer.Write(_ft, context);
        }

    }
}
