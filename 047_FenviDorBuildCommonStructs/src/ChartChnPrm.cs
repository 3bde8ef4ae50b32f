/*
 * Reads one ChartChnPrm record from a binary stream into a StructNode tree. It starts with the
 * base call, then reads three 32-bit words and a TPen, then seven Var references located relative
 * to StartReadPosition. ChartChnPrmOffsTab supplies the type label and the per-entry factory, so a
 * table of these records can be read through ObjectOffsetTab. The flag word gets a bit-by-bit
 * explanation on its field item. A marker type in bits 8–11 above 12 throws
 * InvalidOperationException, which leaves GenerateStructNode before any later field is read.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// ChartChnPrm结构 对象偏移表
    /// </summary>
    class ChartChnPrmOffsTab : ObjectOffsetTab<ChartChnPrm>
    {
        /// <summary>
        /// Type label for entries of this table, in the same "-&gt;Name" form as the type strings
        /// passed to the reader calls in GenerateStructNode.
        /// </summary>
        protected override string GetTypeName()
        {
            return "->ChartChnPrm";
        }

        /// <summary>
        /// Returns a new ChartChnPrm on every call, so entries read through the table never share
        /// field state.
        /// </summary>
        protected override ChartChnPrm CreateObject()
        {
            return new ChartChnPrm();
        }
    }

    /// <summary>
    /// ChartChnPrm结构
    /// </summary>
    class ChartChnPrm : StructBase
    {
        #region Fields
        /// <summary>
        /// Bit layout is decoded in ExplanFlag: bits 0–6 are switches, bits 8–11 are the marker
        /// type and bits 16–23 are the marker size.
        /// </summary>
        public uint _flag;

        public uint _iChs;

        public uint _nodeColor;

        public TPen _pen;

        /// <summary>
        /// Has two slots, allocated in the constructor, which match the [0] minimum and [1] maximum
        /// labels read for _lmts1[] in GenerateStructNode.
        /// </summary>
        public Var[] _lmts1;

        public Var[] _lmts2;

        public Var _penColor;

        public Var _min;

        public Var _max;
        #endregion

        public ChartChnPrm()
            : base()
        {
            this._lmts1 = new Var[2];
            this._lmts2 = new Var[2];
        }

        /// <summary>
        /// 解析节点
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="node"></param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            // Runs before any field read. Every reference read below is anchored on
            // StartReadPosition, not on the reader's current position.
            base.GenerateStructNode(reader, node, context);

            #region _flag,_iChs,_nodeColor,_pen
            // The read order (_flag, _iChs, _nodeColor, _pen) is the on-disk order, and swapping
            // two calls shifts every later field. ExplanFlag also reports bits 4 and 6, which this
            // description string omits.
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", "//bit0(画点)\r\n\t\t\t\t//bit1(画线)\r\n\t\t\t\t//bit2(向X轴投影)\r\n\t\t\t\t//bit3(向Y轴投影)\r\n                //bit5(使用动态颜色)\r\n\t\t\t\t//bit8~11(标记点类型)\r\n\t\t\t\t//bit16~23(标记点大小)\r\n\r\n"));
            reader.ReadUInt32(node, "_iChs", "通道号", "通道号");
            reader.ReadUInt32(node, "_nodeColor", "标记点颜色");
            reader.ReadBaseData(node, context, () => new TPen(), "_pen", "线条", "->TPen");
            #endregion

            #region _lmts1,_lmts2
            // The four limit reads run _lmts1 [0], [1], then _lmts2 [0], [1]. Each reads a
            // separate relative reference.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_lmts1[]", "[0]-最小值", "->Var", "[0]-最小值");
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_lmts1[]", "[1]-最大值", "->Var", "[1]-最大值");
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_lmts2[]", "[0]-最小值", "->Var", "[0]-最小值");
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_lmts2[]", "[1]-最大值", "->Var", "[1]-最大值");
            #endregion

            #region _penColor _min _max
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_penColor", "动态颜色", "->Var", "动态颜色");
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_min", "通道统计最小值", "->Var", "通道统计最小值");
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_max", "通道统计最大值", "->Var", "通道统计最大值");
            #endregion
        }

        #region else
        /// <summary>
        /// Builds the flag explanation as a hex line, one ON/OFF line for each of bits 0–6, the
        /// marker type, then the marker size. Example: 0x00050123 gives bits 0, 1 and 5 ON, type
        /// (0x123&gt;&gt;8)&amp;0xF = 1 and size (0x50123&gt;&gt;16)&amp;0xFF = 5.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;

            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            // Shift binds tighter than &, so "flag >> 1 & 1" is (flag >> 1) & 1, a single bit
            // compared against 1.
            sb.AppendLine(((flag & 1) == 1) ? "bit0(画点):ON" : "bit0(画点):OFF");
            sb.AppendLine(((flag >> 1 & 1) == 1) ? "bit1(画线):ON" : "bit1(画线):OFF");
            sb.AppendLine(((flag >> 2 & 1) == 1) ? "bit2(向X轴投影):ON" : "bit2(向X轴投影):OFF");
            sb.AppendLine(((flag >> 3 & 1) == 1) ? "bit3(向Y轴投影):ON" : "bit3(向Y轴投影):OFF");
            sb.AppendLine(((flag >> 4 & 1) == 1) ? "bit4(向圆心投影):ON" : "bit4(向圆心投影):OFF");
            sb.AppendLine(((flag >> 5 & 1) == 1) ? "bit5(使用动态颜色):ON" : "bit5(使用动态颜色):OFF");
            sb.AppendLine(((flag >> 6 & 1) == 1) ? "bit6((_min和_max字段存在)):ON" : "bit6((_min和_max字段不存在)):OFF");
            ExplanDotType(flag, sb);
            // The size (0–255) is appended straight after the label, with no separator.
            sb.AppendLine("bit16~23(标记点大小)" + ((flag >> 16) & 0xFF));
            fieldItem.Explanation = sb.ToString();
        }

        private static void ExplanDotType(uint flag, StringBuilder sb)
        {
            // Takes the 4-bit field, values 0–15. For example, flag 0x0A00 gives 10 and selects
            // case 10.
            var var = flag >> 8 & 0x0F;
            switch (var)
            {
                case 0:
                    sb.AppendLine("bit8~11(标记点类型)-0:实心圆");
                    break;
                case 1:
                    sb.AppendLine("bit8~11(标记点类型)-1:实心三角");
                    break;
                case 2:
                    sb.AppendLine("bit8~11(标记点类型)-2:实心方");
                    break;
                case 3:
                    sb.AppendLine("bit8~11(标记点类型)-3:圆");
                    break;
                case 4:
                    sb.AppendLine("bit8~11(标记点类型)-4:三角");
                    break;
                case 5:
                    sb.AppendLine("bit8~11(标记点类型)-5:方");
                    break;
                case 6:
                    sb.AppendLine("bit8~11(标记点类型)-6:叉");
                    break;
                case 7:
                    sb.AppendLine("bit8~11(标记点类型)-7:上箭头");
                    break;
                case 8:
                    sb.AppendLine("bit8~11(标记点类型)-8:下箭头");
                    break;
                case 9:
                    sb.AppendLine("bit8~11(标记点类型)-9:一横");
                    break;
                case 10:
                    sb.AppendLine("bit8~11(标记点类型)-10:二横");
                    break;
                case 11:
                    sb.AppendLine("bit8~11(标记点类型)-11:三横");
                    break;
                case 12:
                    sb.AppendLine("bit8~11(标记点类型)-12:一竖");
                    break;
                // Values 13–15 land here. Unlike the other explain helpers in these structs, this
                // one throws instead of writing an anomaly line.
                default:
                    throw new InvalidOperationException("未知类型" + var);
            }
        }
        #endregion
    }
}
