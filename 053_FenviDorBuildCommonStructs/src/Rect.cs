/*
 * Serializes a rectangle as four signed 16-bit coordinates in the order x1, y1, x2, y2, adding 8
 * bytes of its own after base.Write.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class Rect:StructBase
    {
        public short _x1;
        public short _y1;
        public short _x2;
        public short _y2;

        /// <summary>
        /// The parameterless constructor leaves all four coordinates at 0.
        /// </summary>
        public Rect()
        {
        }

        public Rect(short x1, short y1, short x2, short y2)
        {
            _x1 = x1;
            _y1 = y1;
            _x2 = x2;
            _y2 = y2;
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_x1);
            writer.Write(_y1);
            writer.Write(_x2);
            writer.Write(_y2);
        }
    }
}
