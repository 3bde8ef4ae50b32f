/*
 * Decodes a date/time format record: a 32-bit flag, a 16-bit separator character and a 16-bit
 * reserved word, in that order. The flag carries the date format in bits 0–2 and the time format
 * in bits 4–6. ExplanFlag writes the hex value and hands each of these fields to its own switch
 * helper. The separator is explained separately by matching its ASCII code.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 时间格式
    /// </summary>
    internal class TimeFmt : StructBase
    {
        /// <summary>
        /// 显示类型 flag中bit0~2表示日期格式，bit4~6表示时间格式
        /// </summary>
        public UInt32 _flag;

        /// <summary>
        /// 年月日分隔符
        /// </summary>
        public UInt16 _sepChar;

        /// <summary>
        /// 保留，填零
        /// </summary>
        public UInt16 _res;

        /// <summary>
        /// 生成结构类型对应的弹出节点
        /// </summary>
        /// <param name="node">要填充的节点</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node,
            GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "时间格式,【注】年月日分隔符是ASCII字符/ - .";

            var fieldItem = reader.ReadUInt32(node, "_flag", "_flag",
                "//bit0~2(日期格式)-(0-不显示, 1-DD*MM*YY, 2-MM*DD*YY, 3-YY*MM*DD)\r\n" +
                "//bit4~6(日期格式)-(0-不显示, 1-HH:MM:SS, 2-HH:MM, 3-HH:MM:SS:MS)");
            ExplanFlag(fieldItem);

            // The separator is read and explained right after the flag, before the reserved word,
            // to match the stream order.
            var fieldItem2 = reader.ReadUInt16(node, "_sepChar", "年月日分隔符",
                "//年月日分隔符:’/’,’-’,’.’");
            ExplanSepChar(fieldItem2);

            reader.ReadUInt16(node, "_res", "保留，填零");
        }

        private static void ExplanSepChar(FieldItem<UInt16> fieldItem)
        {
            // The value is a 16-bit character code, not a string. 0x2D, 0x2E and 0x2F are matched
            // as '-', '.' and '/'. Any other code, including 0, is reported as abnormal with its
            // decimal value.
            var str = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("年月日分隔符为:");
            switch (str)
            {
                case 0x002D:
                    sb.AppendLine("’-’");
                    break;
                case 0x002E:
                    sb.AppendLine("’.’");
                    break;
                case 0x002F:
                    sb.AppendLine("’/’");
                    break;
                default:
                    sb.AppendLine("数据异常:" + str);
                    break;
            }
            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// 解释段的标志
        /// </summary>
        private static void ExplanFlag(FieldItem<UInt32> fieldItem)
        {
            // Example: 0x21 gives date 0x21 & 7 = 1, DD*MM*YY, and time (0x21 >> 4) & 7 = 2,
            // HH:MM. Bit 3 and bits 7 and above are ignored.
            var value = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(value.GetHexStr());
            // The date is explained before the time, so the lines follow bit order.
            ExplanDateFmt(sb, value);
            ExplanTimeFmt(sb, value);
            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// 解释时间格式
        /// </summary>
        private static void ExplanTimeFmt(StringBuilder sb, UInt32 flag)
        {
            // Only 0–3 of this three-bit field are defined, with 0 meaning not shown; 4–7 are
            // reported as abnormal with the raw value.
            var timeFlag = (flag >> 4) & 0x07;
            switch (timeFlag)
            {
                case 0x00:
                    sb.AppendLine("bit4~6(时间格式):0-不显示");
                    break;
                case 0x01:
                    sb.AppendLine("bit4~6(时间格式):1-HH:MM:SS");
                    break;
                case 0x02:
                    sb.AppendLine("bit4~6(时间格式):2-HH:MM");
                    break;
                case 0x03:
                    sb.AppendLine("bit4~6(时间格式):3-HH:MM:SS:MS");
                    break;
                default:
                    sb.AppendLine("bit4~6(时间格式)数据异常:" + timeFlag);
                    break;
            }
        }

        /// <summary>
        /// 解释日期格式
        /// </summary>
        private static void ExplanDateFmt(StringBuilder sb, UInt32 flag)
        {
            // Uses the same scheme on bits 0–2: 0 hides the date, 1–3 pick the field order, and
            // 4–7 are abnormal.
            var dateFlag = flag & 0x07;
            switch (dateFlag)
            {
                case 0x00:
                    sb.AppendLine("bit0~2(日期格式):0-不显示");
                    break;
                case 0x01:
                    sb.AppendLine("bit0~2(日期格式):1-DD*MM*YY");
                    break;
                case 0x02:
                    sb.AppendLine("bit0~2(日期格式):2-MM*DD*YY");
                    break;
                case 0x03:
                    sb.AppendLine("bit0~2(日期格式):3-YY*MM*DD");
                    break;
                default:
                    sb.AppendLine("bit0~2(日期格式)数据异常:" + dateFlag);
                    break;
            }
        }
    }
}
