/*
 * Turns one TChBkInf record from a BinaryReader into a StructNode: a 32-bit flag word, then TStr,
 * Var and DataFmt sub-structures read through ReadRelativeData, each given StartReadPosition as
 * its base. At top level, ExplainFlag and ExplainDataType turn the flag's bit fields into text on
 * the flag's field item. All reads share one reader, so the calls must follow the field order of
 * the data.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    public partial class TChBkInf: StructBase
    {



        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Counts the sub-structure reads and is passed to each ReadRelativeData call. The flag
            // read does not use it.
            int index = 0;

            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // When nested, the base setup is skipped and the current stream position becomes
                // the start position that the relative reads below receive.
                StartReadPosition = reader.BaseStream.Position;
            }

            var flagItem = reader.ReadUInt32(node, nameof(_flag), nameof(_flag), @"// bit0~7(结构体的DWORD数)-(初始为2)
// bit12~15(数据类型)-(0-无类型,1-有符号数,2-无符号数,3-单精浮点,4-
				   双精浮点,5-BCD,6-字符串)
// bit16~23(类型字节数)", null, parentId, false, false);
            // The flag is explained only for a top-level node. Nested reads skip this step.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplainFlag(flagItem);
            }

            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_str", "说明文字", "->TStr", null, null, parentId,index++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_smp", "通道独立的采样地址", "->Var", null, null, parentId, index++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new DataFmt(), "_fmt", "输出的数据格式(csv文件)", "->DataFmt", null, null, parentId, index++);
            
        }


        /// <summary>
        /// Example: flag 0x00043002 gives a DWORD count of 2, data type 3 (bits 12~15) and a type
        /// byte count of 4. The last part uses Append, so the text has no trailing newline.
        /// </summary>
        private static void ExplainFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            sb.AppendLine($"bit0~7(结构体的DWORD数)为:{(flag & 0xFF)}");
            ExplainDataType(sb, flag);
            sb.Append($"bit16~23(类型字节数)为:{(flag >> 16) & 0xFF}");

            flagItem.Explanation = sb.ToString();
        }

        private static void ExplainDataType(StringBuilder sb, uint flag)
        {
            // Keeps 4 bits, so values 7 to 15 go to the default branch, which reports the number
            // as abnormal.
            uint v = (flag >> 12) & 0xF;

            switch (v)
            {
                case 0:
                    sb.AppendLine("bit12~bit15(数据类型):0-无类型");
                    break;
                case 1:
                    sb.AppendLine("bit12~bit15(数据类型):1-有符号数");
                    break;
                case 2:
                    sb.AppendLine("bit12~bit15(数据类型):2-无符号数");
                    break;
                case 3:
                    sb.AppendLine("bit12~bit15(数据类型):3-单精浮点");
                    break;
                case 4:
                    sb.AppendLine("bit12~bit15(数据类型):4-双精浮点");
                    break;
                case 5:
                    sb.AppendLine("bit12~bit15(数据类型):5-BCD");
                    break;
                case 6:
                    sb.AppendLine("bit12~bit15(数据类型):6-字符串");
                    break;
                default:
                    sb.AppendLine($"bit12~bit15(数据类型):数据异常{v}");
                    break;
            }
        }
    }
}
