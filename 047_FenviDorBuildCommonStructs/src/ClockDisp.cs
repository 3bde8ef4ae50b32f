using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 时钟类型
    /// </summary>
    class ClockDisp : StructBase
    {
        //_flag	4	标志
        public UInt32 _flag;
        //_time	16	日期时间格式
        public TimeFmt _time;
        //_ft	24	显示字体
        public TFont _ft;
        //_prm	12	对齐属性
        public TxtPrm _prm;

        /// <summary>
        /// Reads the flag, the relative time format, then the inline font and alignment blocks in
        /// that order.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            //_flag	4	标志
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0");
            //_time	16	日期时间格式
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new TimeFmt();
            }, "_time", "日期时间格式", "->TimeFmt", "日期时间格式");
            //_ft	24	显示字体
            reader.ReadBaseData(node, context, () =>
            {
                return new TFont();
            }, "_ft", "显示字体", "->TFont");
            //_prm	12	对齐属性
            reader.ReadBaseData(node, context, () =>
            {
                return new TxtPrm();
            }, "_prm", "对齐属性", "->TxtPrm");
        }
    }
}
