/*
 * Reads one scale record from the binary stream into the node tree, in a fixed order: a flag word,
 * a pen, six 32-bit counts and lengths, a label font and two grid pens. At top level (empty
 * parentId) the base setup runs first, and the flag gets a readable explanation. Nested calls skip
 * both. ExplanFlag builds that explanation from single-bit tests and hands the two three-bit
 * fields to ExplanType and ExplanPos.
 */
using FenviDor.Spy.Common.Util;
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class ScaleInf : StructBase
    {


        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // currentId is post-incremented at each nested read (pen, font, grid pen 0, grid pen
            // 1), so those children get ids 0, 1, 2 and 3 under parentId.
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            // Every read consumes bytes in stream order, so reordering or removing any read
            // misaligns all the fields after it.
            var flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(显示线条)\r\n" +
                "//bit1(显示轴)\r\n" +
                "//bit2(显示次刻度)\r\n" +
                "//bit3(显示标记)\r\n" +
                "//bit4(刻度排序反向)\r\n" +
                "//bit5(显示格线)\r\n" +
                "//bit8~bit10(刻度类型)-(0-水平,1-垂直, 3-弧)\r\n" +
                "//bit11~bit13(刻度位置)-(0-上或左或内, 1-下或右或外, 2-居中)\r\n", null, parentId, false);

            // The explanation is attached only at top level, matching the base setup above.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flag);
            }
            reader.ReadBaseData(node, context, () => { return new TPen(); }, "_pen", "刻度线条", "->TPen", "刻度线条", null, parentId, currentId++);

            
            // The six 32-bit values are main divisions, main tick length, minor divisions, minor
            // tick length, integer digits and decimal digits, in that order.
            reader.ReadUInt32(node, "_nDivs1", "主等分数", "主等分数", null, parentId, false);
            reader.ReadUInt32(node, "_len1", "主刻度长度", "主刻度长度", null, parentId, false);
            reader.ReadUInt32(node, "_nDivs2", "次等分数", "次等分数", null, parentId, false);
            reader.ReadUInt32(node, "_len2", "次刻度长度", "次刻度长度", null, parentId, false);
            reader.ReadUInt32(node, "_nInts", "整数位", "整数位", null, parentId, false);
            reader.ReadUInt32(node, "_nDecs", "小数位", "小数位", null, parentId, false);
            reader.ReadBaseData(node, context, () => { return new TFont(); }, "_ft", "标记字体", "->TFont", "标记字体", null, parentId, currentId++);
            reader.ReadBaseData(node, context, () => { return new TPen(); }, "_gridPens[0]", "_gridPens[0]", "->TPen[]", "[0]-主刻度格线", null, parentId, currentId++);
            reader.ReadBaseData(node, context, () => { return new TPen(); }, "_gridPens[1]", "_gridPens[1]", "->TPen[]", "[1]-次刻度格线", null, parentId, currentId++);

            
        }

        /// <summary>
        /// Writes the hex value and six ON/OFF lines, then type and position. For example, 0x0821
        /// gives bit0 and bit5 ON, type (0x0821&gt;&gt;8)&amp;7 = 0 (horizontal) and position
        /// (0x0821&gt;&gt;11)&amp;7 = 1.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // Each test shifts the wanted bit down to bit 0 and masks it with 1.
            sb.AppendLine((flag & 0x0001) == 0x0001 ? "bit0(显示线条):ON" : "bit0(显示线条):OFF");
            sb.AppendLine((flag >> 1 & 0x0001) == 0x0001 ? "bit1(显示轴):ON" : "bit1(显示轴):OFF");
            sb.AppendLine((flag >> 2 & 0x0001) == 0x0001 ? "bit2(显示次刻度):ON" : "bit2(显示次刻度):OFF");
            sb.AppendLine((flag >> 3 & 0x0001) == 0x0001 ? "bit3(显示标记):ON" : "bit3(显示标记):OFF");
            sb.AppendLine((flag >> 4 & 0x0001) == 0x0001 ? "bit4(刻度排序反向):ON" : "bit4(刻度排序反向):OFF");
            sb.AppendLine((flag >> 5 & 0x0001) == 0x0001 ? "bit5(显示格线):ON" : "bit5(显示格线):OFF");

            // Type is written before position. ExplanPos uses Append, so the text ends without a
            // trailing newline.
            ExplanType(sb, flag);
            ExplanPos(sb, flag);
            fieldItem.Explanation = sb.ToString();


        }
        private static void ExplanPos(StringBuilder sb, uint flag)
        {
            // Bits 11–13 give 0–7. Only 0–2 have names, and any other value is written as abnormal
            // together with its raw number.
            uint ret = flag >> 11 & 0x0007;

            switch (ret)
            {
                case 0:
                    sb.Append("bit11~bit13(刻度位置)-0-上或左或内");
                    break;

                case 1:
                    sb.Append("bit11~bit13(刻度位置)-1-下或右或外");
                    break;
                case 2:
                    sb.Append("bit11~bit13(刻度位置)-2-居中");
                    break;
                default:
                    sb.Append("bit11~bit13(刻度位置)-数据异常:" + ret);
                    break;
            }
        }
        private static void ExplanType(StringBuilder sb, uint flag)
        {
            // Bits 8–10 give 0–7. Only 0, 1 and 3 are named, so 2 and 4–7 fall to the abnormal
            // branch.
            uint ret = flag >> 8 & 0x0007;

            switch (ret)
            {
                case 0:
                    sb.AppendLine("bit8~bit10(刻度类型)-0-水平");
                    break;

                case 1:
                    sb.AppendLine("bit8~bit10(刻度类型)-1-垂直");
                    break;
                case 3:
                    sb.AppendLine("bit8~bit10(刻度类型)-3-弧");
                    break;
                default:
                    sb.AppendLine("bit8~bit10(刻度类型)-数据异常:" + ret);
                    break;
            }
        }
    }
}
