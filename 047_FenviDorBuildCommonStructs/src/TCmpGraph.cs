/*
 * Describes the basic graphic used by shape components. GenerateStructNode sets the node
 * description and reads and decodes a 32-bit arrow flag. It then reads the rectangle, pen and
 * rotation inline, and four control blocks through relative reads. ExplanFlag turns the low byte
 * of the flag into text for the start arrow (bits 0-3) and end arrow (bits 4-7) and stores it as
 * the field's explanation.
 */
using System.IO;
using System.Text;
using FenviDor.Build.Common.Interfaces;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 基本图形
    /// </summary>
    internal class TCmpGraph : StructBase
    {
        /// <summary>
        /// Holds the arrow bits decoded by ExplanFlag; bits above 7 are not decoded.
        /// </summary>
        public uint _flag;
        /// <summary>
        /// 区域,坐标[0~999]
        /// </summary>
        public Rect _rt;
        /// <summary>
        /// 画笔
        /// </summary>
        public TPen _pen;
        /// <summary>
        /// 旋转
        /// </summary>
        public TRotate _rot;
        /// <summary>
        /// 显现控制
        /// </summary>
        public CondCtrl _dsp;
        /// <summary>
        /// 指示灯控制
        /// </summary>
        public LedCtrl _led;
        /// <summary>
        /// 动态图形控制
        /// </summary>
        public DynaGraphCtrl _dyna;
        /// <summary>
        /// 文字指示灯文字
        /// </summary>
        public TCmpWordLedItemOffsTab _wordLed;

        public TCmpGraph()
        {
            _rt = new Rect();
            _pen = new TPen();
            _rot = new TRotate();
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "基本图形";
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", "//bit0~3(开始箭头)-(0-无,1-,2-)\r\n//bit4~7(结束箭头)-(定义同上)"));
            // Rect, pen and rotation go through ReadBaseData and take no StartReadPosition, unlike
            // the control blocks after them, which are read through ReadRelativeData.
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect");
            reader.ReadBaseData(node, context, () => new TPen(), "_pen", "画笔", "->TPen");
            reader.ReadBaseData(node, context, () => new TRotate(), "_rot", "旋转", "->TRotate");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_dsp", "显现控制", "->CondCtrl", "显现控制");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new LedCtrl(), "_led", "指示灯控制", "->LedCtrl", "指示灯控制");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "动态图形控制", "->DynaGraphCtrl", "动态图形控制");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpWordLedItemOffsTab(), "_wordLed", "_wordLed", "->TCmpWordLedItemOffsTab");
        }

        #region Implementation

        private static void ExplanFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            // The hex value comes first so the raw flag stays visible beside the decoded lines.
            sb.AppendLine(flag.GetHexStr());
            //bit0~3(开始箭头)-(0-无,1-,2-)
            uint startArrowType = flag & 15;
            // Four bits give 0-15, but only 0, 1 and 2 are named; 3 to 15 are reported as abnormal
            // data with their value. For example, flag 0x21 gives start 1 (left hollow) and end 2
            // (right solid).
            switch (startArrowType)
            {
                case 0:
                    sb.AppendLine("bit0~3(开始箭头):0-无");
                    break;
                case 1:
                    sb.AppendLine("bit0~3(开始箭头):1-左空心");
                    break;
                case 2:
                    sb.AppendLine("bit0~3(开始箭头):2-左实心");
                    break;
                default:
                    sb.AppendLine("bit0~3(开始箭头):数据异常" + startArrowType);
                    break;
            }
            //bit4~7(结束箭头)-(定义同上)
            uint endArrowType = flag >> 4 & 15;
            // Uses the same mapping as the start arrow, read from bits 4-7 after a 4-bit shift,
            // with right-side labels instead of left.
            switch (endArrowType)
            {
                case 0:
                    sb.AppendLine("bit4~7(结束箭头):0-无");
                    break;
                case 1:
                    sb.AppendLine("bit4~7(结束箭头):1-右空心");
                    break;
                case 2:
                    sb.AppendLine("bit4~7(结束箭头):2-右实心");
                    break;
                default:
                    sb.AppendLine("bit4~7(结束箭头):数据异常" + endArrowType);
                    break;
            }
            // The whole text replaces any explanation already on the item.
            flagItem.Explanation = sb.ToString();
        }

        #endregion
    }
}
