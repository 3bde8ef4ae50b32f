/*
 * Writes _flag, _id and the position inline after base.Write; the constructor creates _pos because
 * it is written without a null check.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class KeyBdCtr : StructBase
    {
        public uint _flag;
        public uint _id;
        public Point _pos;

        public KeyBdCtr()
        {
            _pos = new Point();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_id);
            writer.Write(_pos, context);
        }
    }
}
