/*
 * Writes a flag and the _szState size inline after base.Write, then two fixed arrays of eight
 * entries each, with no references.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class GlobCmpPrm : StructBase
    {
        public uint _flag;
        public Size _szState;
        public uint[] _ids;
        public byte[] _pos;

        public GlobCmpPrm()
        {
            _szState = new Size();
            _ids = new uint[8];
            _pos = new byte[8];
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_szState, context);
            // Exactly 8 ids and then 8 bytes are written, so a replacement array shorter than 8
            // throws and extra elements are dropped.
            for (int i = 0; i < 8; i++)
            {
                writer.Write(_ids[i]);
            }
            for (int i = 0; i < 8; i++)
            {
                writer.Write(_pos[i]);
            }
        }
    }
}
