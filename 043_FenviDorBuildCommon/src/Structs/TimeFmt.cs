/*
 * Reads a time-format record made of a 32-bit flag, a 16-bit date separator and a 16-bit reserved
 * word. At the top level it attaches text decodings to the flag and to the separator. The flag
 * packs the date layout in bits 0–2 and the time layout in bits 4–6, while the separator is
 * compared against ASCII characters. Both decodings run after the separator is read and before the
 * reserved word; nested reads skip them.
 */
using FenviDor.Spy.Common.Util;
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 时间格式STRUCT
    /// </summary>
    public partial class TimeFmt : StructBase
    {
        /// <summary>
        /// 标志
        /// </summary>
        /// <summary>
        /// 年月日分隔符
        /// </summary>

        /// <summary>
        /// 保留
        /// </summary>

        /// <summary>
        /// 生成节点树
        /// </summary>
        /// <param name="reader">二进制读取流</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = @"时间格式,【注】年月日分隔符是ASCII字符/ - .";
            }
            else
            {
                // Nested reads record where the record starts, taken at the current stream
                // position.
                StartReadPosition = reader.BaseStream.Position;
            }
            var flagField = reader.ReadUInt32(node, "_flag", "_flag", "//bit0~2(日期格式)-(0-不显示, 1-DD*MM*YY, 2-MM*DD*YY, 3-YY*MM*DD)\r\n" +
                "//bit4~6(日期格式)-(0-不显示, 1-HH:MM:SS, 2-HH:MM, 3-HH:MM:SS:MS)", null, parentId, false);
            var sepChar = reader.ReadUInt16(node, "_sepChar", "年月日分隔符", "//年月日分隔符:’/’,’-’,’.’", parentId);
            // Both explanations need the flag and the separator to have been read already.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagField);
                ExplanSepChar(sepChar);
            }
            reader.ReadUInt16(node, "_res", "保留，填零", null, parentId);
        }

        private static void ExplanSepChar(FieldItem<ushort> fieldItem)
        {
            // The UInt16 value is compared with char constants, which convert to their code units:
            // 0x2D matches '-', 0x2E matches '.' and 0x2F matches '/'. Any other value, 0
            // included, is shown as abnormal with its number; for example, 58 yields the text
            // 数据异常:58.
            var c = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("年月日分隔符为:");
            switch (c)
            {
                case '-':
                    sb.AppendLine("’-’");
                    break;
                case '.':
                    sb.AppendLine("’.’");
                    break;
                case '/':
                    sb.AppendLine("’/’");
                    break;
                default:
                    sb.AppendLine("数据异常:" + c);
                    break;
            }
            fieldItem.Explanation = sb.ToString();
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            // The date is decoded before the time so the text follows bit order.
            uint flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            ExplanDateFmt(sb, flag);
            ExplanTimeFmt(sb, flag);
            fieldItem.Explanation = sb.ToString();
        }

        private static void ExplanTimeFmt(StringBuilder sb, uint flag)
        {
            // Bits 4–6 give values 0–7: 0 hides the time, 1–3 pick a layout and 4–7 are abnormal.
            // For example, flag 0x21 gives date 1 (DD*MM*YY) and time 2 (HH:MM).
            var type = (flag >> 4) & 0x07;
            switch (type)
            {
                case 0:
                    sb.AppendLine("bit4~6(时间格式):0-不显示");
                    break;
                case 1:
                    sb.AppendLine("bit4~6(时间格式):1-HH:MM:SS");
                    break;
                case 2:
                    sb.AppendLine("bit4~6(时间格式):2-HH:MM");
                    break;
                case 3:
                    sb.AppendLine("bit4~6(时间格式):3-HH:MM:SS:MS");
                    break;
                default:
                    sb.AppendLine("bit4~6(时间格式)数据异常:" + type);
                    break;
            }
        }

        private static void ExplanDateFmt(StringBuilder sb, uint flag)
        {
            // Only the low three bits are used; bit 3 sits between the two fields and is not
            // decoded.
            var type = flag & 0x07;
            switch (type)
            {
                case 0:
                    sb.AppendLine("bit0~2(日期格式):0-不显示");
                    break;
                case 1:
                    sb.AppendLine("bit0~2(日期格式):1-DD*MM*YY");
                    break;
                case 2:
                    sb.AppendLine("bit0~2(日期格式):2-MM*DD*YY");
                    break;
                case 3:
                    sb.AppendLine("bit0~2(日期格式):3-YY*MM*DD");
                    break;
                default:
                    sb.AppendLine("bit0~2(日期格式)数据异常:" + type);
                    break;
            }
        }
    }
}
