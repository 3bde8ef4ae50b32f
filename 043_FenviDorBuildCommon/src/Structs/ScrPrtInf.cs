/*
 * Reads print-control info: a flag word, then one Var holding a window number, read relative to
 * StartReadPosition. The flag packs the print target into bits 0–2 and on/off print options into
 * bits 4–13, and bit 3 is not described. At top level the base setup runs and ExplanFlag attaches
 * the text. Nested calls record the stream position for the relative read.
 */
using FenviDor.Spy.Common.Util;
using System;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 打印控件信息
    /// </summary>
    public partial class ScrPrtInf : StructBase
    {
        /// <summary>
        /// bit0~2(打印类型)-(0-SD卡,1-U盘1,2-U盘2)
        /// </summary>
        /// <summary>
        /// 变量窗口号或指定窗口号
        /// </summary>


        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // The position must be taken before the flag read, because the Var read below is
                // relative to it.
                StartReadPosition = reader.BaseStream.Position;
            }
            var flag = reader.ReadUInt32(node, nameof(_flag), nameof(_flag), "//bit0~2(打印类型)-(0-SD卡,1-U盘1,2-U盘2)\r\n" +
                "//bit4(打印当前窗口)\r\n" +
                "//bit5(换纸)-(ON-换纸打印,OFF-当前纸张) \r\n" +
                "//bit6(方向)-(ON-垂直打印,OFF-水平打印)\r\n" +
                "//bit7(自动走纸)\r\n" +
                "//bit8(打印文本)\r\n" +
                "//bit9(打印表针)\r\n" +
                "//bit10(打印曲线)\r\n" +
                "//bit11(打印图库)-(包括图库中的位图和向量图)\r\n" +
                "//bit12(打印向量图)-(仅指几何图形,如矩形元件等)\r\n" +
                "//bit13(打印背景色)", null, parentId, false);

            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flag);
            }
            // This is the only child, so no child id argument is passed.
            reader.ReadRelativeData(StartReadPosition, node, context, () => { return new Var(); },
            "_no", "变量窗口号或指定窗口号", "->Var", null, null, parentId);
        }

        /// <summary>
        /// Writes the hex value, then the target through ExplanPrtType, then one line per option
        /// bit from 4 to 13. For example, 0x0111 gives target 1 (USB drive 1), bit4 ON and bit8 ON,
        /// with the rest OFF.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            ExplanPrtType(sb, flag);
            sb.AppendLine((flag >> 4 & 0x0001) == 0x0001 ? "bit4(打印当前窗口):ON" : "bit4(打印当前窗口):OFF");
            // Bits 5 and 6 name a meaning for both states, so the OFF text spells out the
            // alternative, such as current paper or horizontal printing.
            sb.AppendLine((flag >> 5 & 0x0001) == 0x0001 ? "bit5(换纸):ON-换纸打印" : "bit5(换纸):OFF-当前纸张");
            sb.AppendLine((flag >> 6 & 0x0001) == 0x0001 ? "bit6(方向):ON-垂直打印" : "bit6(方向):OFF-水平打印");
            sb.AppendLine((flag >> 7 & 0x0001) == 0x0001 ? "bit7(自动走纸):ON" : "bit7(自动走纸):OFF");
            sb.AppendLine((flag >> 8 & 0x0001) == 0x0001 ? "bit8(打印文本):ON" : "bit8(打印文本):OFF");
            sb.AppendLine((flag >> 9 & 0x0001) == 0x0001 ? "bit9(打印表针):ON" : "bit9(打印表针):OFF");
            sb.AppendLine((flag >> 10 & 0x0001) == 0x0001 ? "bit10(打印曲线):ON" : "bit10(打印曲线):OFF");
            sb.AppendLine((flag >> 11 & 0x0001) == 0x0001 ? "bit11(打印图库):ON" : "bit11(打印图库):OFF");
            sb.AppendLine((flag >> 12 & 0x0001) == 0x0001 ? "bit12(打印向量图):ON" : "bit12(打印向量图):OFF");
            // The final line uses Append, so the explanation ends without a newline.
            sb.Append((flag >> 13 & 0x0001) == 0x0001 ? "bit13(打印背景色):ON" : "bit13(打印背景色):OFF");
            fieldItem.Explanation = sb.ToString();
        }

        private static void ExplanPrtType(StringBuilder sb, uint flag)
        {
            // Masking with 7 gives 0–7. Only 0–2 are named targets, and 3–7 are reported as
            // abnormal with the raw value.
            uint ret = flag & 0x0007;

            switch (ret)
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
                    sb.AppendLine("bit0~2(打印类型)数据异常:" + ret);
                    break;
            }
        }
    }
}
