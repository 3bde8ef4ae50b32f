/*
 * Serializes a point as two signed 16-bit coordinates, x then y, adding 4 bytes of its own after
 * base.Write.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class Point:StructBase
    {
        public short _x;
        public short _y;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_x);
            writer.Write(_y);
        }
    }
}
