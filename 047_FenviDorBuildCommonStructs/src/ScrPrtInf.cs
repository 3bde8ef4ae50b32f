/*
 * Reads a print-settings record: a flag word holding the print target, page and content options,
 * then a Var that gives a window number. ExplanFlag builds the flag's explanation. It passes the
 * low three bits to ExplanPrtType and then tests bits 4 to 13 one at a time, so bit 3 and any bit
 * above 13 show up only in the hex line.
 */
using System.ComponentModel;
using System.IO;
using System.Text;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class ScrPrtInf : StructBase
    {
        public uint _flag;
        public Var _no;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", "//bit0~2(打印类型)-(0-SD卡,1-U盘1,2-U盘2)\r\n//bit4(打印当前窗口)\r\n//bit5(换纸)-(ON-换纸打印,OFF-当前纸张) \r\n//bit6(方向)-(ON-垂直打印,OFF-水平打印)\r\n//bit7(自动走纸)\r\n//bit8(打印文本)\r\n//bit9(打印表针)\r\n//bit10(打印曲线)\r\n//bit11(打印图库)-(包括图库中的位图和向量图)\r\n//bit12(打印向量图)-(仅指几何图形,如矩形元件等)\r\n//bit13(打印背景色)"));
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_no", "变量窗口号或指定窗口号", "->Var");
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            ExplanPrtType(sb, flag);
            // Each option is moved to bit 0 and masked with 1. With flag 0x12, (0x12 >> 4) & 1 =
            // 1, so bit4 reads ON.
            sb.AppendLine(((flag >> 4) & 1) == 1 ? "bit4(打印当前窗口):ON" : "bit4(打印当前窗口):OFF");

            sb.AppendLine(((flag >> 5) & 1) == 1 ? "bit5(换纸):ON-换纸打印" : "bit5(换纸):OFF-当前纸张");

            sb.AppendLine(((flag >> 6) & 1) == 1 ? "bit6(方向):ON-垂直打印" : "bit6(方向):OFF-水平打印");

            sb.AppendLine(((flag >> 7) & 1) == 1 ? "bit7(自动走纸):ON" : "bit7(自动走纸):OFF");

            sb.AppendLine(((flag >> 8) & 1) == 1 ? "bit8(打印文本):ON" : "bit8(打印文本):OFF");

            sb.AppendLine(((flag >> 9) & 1) == 1 ? "bit9(打印表针):ON" : "bit9(打印表针):OFF");

            sb.AppendLine(((flag >> 10) & 1) == 1 ? "bit10(打印曲线):ON" : "bit10(打印曲线):OFF");

            sb.AppendLine(((flag >> 11) & 1) == 1 ? "bit11(打印图库):ON" : "bit11(打印图库):OFF");

            sb.AppendLine(((flag >> 12) & 1) == 1 ? "bit12(打印向量图):ON" : "bit12(打印向量图):OFF");

            // The last entry uses Append rather than AppendLine, so the explanation has no
            // trailing newline.
            sb.Append(((flag >> 13) & 1) == 1 ? "bit13(打印背景色):ON" : "bit13(打印背景色):OFF");
            
            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Masking with 7 keeps bits 0–2, which gives a value from 0 to 7. Only 0, 1 and 2 have
        /// labels; 3 to 7 fall to the default case, which prints the raw number. Example: flag 0x12
        /// &amp; 7 = 2, which selects the second USB drive label.
        /// </summary>
        private static void ExplanPrtType(StringBuilder sb, uint flag)
        {
            var temp = flag & 7;
            switch (temp)
            {
                case 0:
                    sb.AppendLine("bit0~2(打印类型):0-SD卡");
                    break;
                case 1:
                    sb.AppendLine("bit0~2(打印类型):1-U盘1");
                    break;
                case 2:
                    sb.AppendLine("bit0~2(打印类型):2-U盘2");
                    break;
                default:
                    sb.AppendLine("bit0~2(打印类型)数据异常:" + temp);
                    break;
            }
        }
    }
}
