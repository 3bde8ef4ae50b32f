/*
 * Holds and decodes text layout parameters: a 32-bit flag, then horizontal and vertical margins as
 * 16-bit values. The flag packs a DWORD count in bits 0–7, the horizontal position in bits 8–10
 * and the vertical position in bits 12–14. The constructor and the two static factories build
 * values in memory. GenerateStructNode reads the same layout from a stream and explains the flag
 * through ExplanFlag and its two switch helpers.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class TxtPrm : StructBase
    {
        /*
         * bit0~7(结构体的DWORD数)-(初始为2)
            bit8~10(水平位置)-(0-左,1-中,2-右)
            bit12~14(垂直位置)-(0-上,1-中,2-下)   
         */
        public UInt32 _flag;

        /// <summary>
        /// 水平边距(左边距或右边距)
        /// </summary>
        public UInt16 _horizMargin;

        /// <summary>
        /// 垂直边距(上边距或下边距)
        /// </summary>
        public UInt16 _vertMargin;

        /// <summary>
        /// TxtPrm
        /// </summary>
        public TxtPrm()
        {
            // The flag starts at 2 in bits 0–7, the DWORD count, with both position fields at 0,
            // so a bare instance is aligned left and top.
            _flag = 0x02;
        }

        /// <summary>
        /// 构建默认水平居中，垂直居中对齐的提示文本
        /// </summary>
        public static TxtPrm Default()
        {
            // Example: 0x02 | 0x100 | 0x1000 gives 0x1102, which is DWORD count 2, centred
            // horizontally and centred vertically.
            var result = new TxtPrm();
            result._flag |= 0x1 << 8;
            result._flag |= 0x1 << 12;
            result._horizMargin = 0;
            result._vertMargin = 0;
            return result;
        }

        /// <summary>
        /// 左上方对齐
        /// </summary>
        public static TxtPrm DefaultLeftTop()
        {
            // Shifting zero sets no bits, so the flag stays 0x02 and both positions stay 0, left
            // and top.
            var result = new TxtPrm();
            result._flag |= 0 << 8;
            result._flag |= 0 << 12;
            result._horizMargin = 0;
            result._vertMargin = 0;
            return result;
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node,
            GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            FieldItem<UInt32> flagItem = reader.ReadUInt32(node, "_flag", "_flag",
                "// bit0~7(结构体的DWORD数)-(初始为2)\r\n" +
                "//bit8~10(水平位置)-(0-左,1-中,2-右)\r\n" +
                "//bit12~14(垂直位置)-(0-上,1-中,2-下)\r\n");
            ExplanFlag(flagItem);

            reader.ReadUInt16(node, "_horizMargin", "水平边距",
                "水平边距(左边距或右边距)");
            reader.ReadUInt16(node, "_vertMargin", "垂直边距",
                "垂直边距(上边距或下边距)");
        }

        /// <summary>
        /// 解释段的标志
        /// </summary>
        private static void ExplanFlag(FieldItem<UInt32> fieldItem)
        {
            uint value = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(value.GetHexStr());
            // The low byte is printed as a plain number with no range check; 2 is the value new
            // instances carry.
            sb.AppendLine("bit0~7(结构体的DWORD数)为:" + (value & 0xFF));
            ExplanHoriz(sb, value);
            ExplanVert(sb, value);
            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// 解释垂直方向
        /// </summary>
        private static void ExplanVert(StringBuilder sb, uint flag)
        {
            // Three bits allow 0–7, but only 0–2 are named; the rest are printed as abnormal with
            // the raw value.
            var vertFlag = (flag >> 12) & 0x07;
            switch (vertFlag)
            {
                case 0x00:
                    sb.AppendLine("bit12~14(垂直位置):0-上");
                    break;
                case 0x01:
                    sb.AppendLine("bit12~14(垂直位置):1-中");
                    break;
                case 0x02:
                    sb.AppendLine("bit12~14(垂直位置):2-下");
                    break;
                default:
                    sb.AppendLine("bit12~14(垂直位置)数据异常" + vertFlag);
                    break;
            }
        }

        /// <summary>
        /// 解释水平方向
        /// </summary>
        private static void ExplanHoriz(StringBuilder sb, uint flag)
        {
            // The horizontal field uses the same three-bit scheme at bits 8–10: 0 left, 1 centre,
            // 2 right, and 3–7 abnormal.
            var horizFlag = (flag >> 8) & 0x07;
            switch (horizFlag)
            {
                case 0x00:
                    sb.AppendLine("bit8~10(水平位置):0-左");
                    break;
                case 0x01:
                    sb.AppendLine("bit8~10(水平位置):1-中");
                    break;
                case 0x02:
                    sb.AppendLine("bit8~10(水平位置):2-右");
                    break;
                default:
                    sb.AppendLine("bit8~10(水平位置)数据异常" + horizFlag);
                    break;
            }
        }
    }
}
