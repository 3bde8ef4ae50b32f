/*
 * Serializes scroll settings as three 4-byte values written inline, _flag, _step and _speed, after
 * base.Write.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class ScrollInf : StructBase
    {
        public uint _flag;
        public uint _step;		// 单步间隔
        public uint _speed;	

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_step);
            writer.Write(_speed);
        }
    }
}
