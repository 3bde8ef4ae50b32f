/*
 * Writes a font description entirely inline, with no reference writer: flag, id and size, then the
 * brush, then four ushort values (_sclVal, _rowSpace, _colSpace, _res), then the shadow.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TFont : StructBase
    {
        public uint _flag;
        public ushort _id;
        public ushort _size;
        public TBrush _brh;
        public ushort _sclVal;
        public ushort _rowSpace;
        public ushort _colSpace;
        public ushort _res;

        public TShadow _shd;

        /// <summary>
        /// Brush and shadow are the only object members and both are written inline, so a new font
        /// has them ready to write.
        /// </summary>
        public TFont()
        {
            _brh = new TBrush();
            _shd = new TShadow();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(_flag);
            writer.Write(_id);
            writer.Write(_size);
            writer.Write(_brh, context);
            writer.Write(_sclVal);
            writer.Write(_rowSpace);
            writer.Write(_colSpace);
            writer.Write(_res);
            writer.Write(_shd, context);
        }
    }
}
