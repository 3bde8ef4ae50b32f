/*
 * Serializes a meter's shape entirely inline after base.Write. It writes a flag, width, height and
 * axis radius as 4-byte values, then two pens and two brushes through the context-aware Write
 * overloads, with nothing by reference.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class MeterShape:StructBase
    {
		public uint _flag;
		public int _meterWd;
		public int _meterHt;
		public int _axisRadius;
		public TPen _meterPen;			// 指针颜色
		public TBrush _meterBrh;		// 指针填充
		public TPen _axisPen;			// 中心轴颜色
		public TBrush _axisBrh;		// 中心轴填充


        /// <summary>
        /// All four pen and brush objects are created here, so a new instance passes non-null ones
        /// to Write.
        /// </summary>
        public MeterShape()
        {
            _meterPen = new TPen();
            _meterBrh = new TBrush();
            _axisPen = new TPen();
            _axisBrh = new TBrush();
        }
        
        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_meterWd);
            writer.Write(_meterHt);
            writer.Write(_axisRadius);
            writer.Write(_meterPen,context);
            writer.Write(_meterBrh,context);
            writer.Write(_axisPen,context);
            writer.Write(_axisBrh,context);

        }
    }
}
