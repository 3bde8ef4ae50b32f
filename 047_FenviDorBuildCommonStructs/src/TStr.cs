/*
 * Reads a label record: a 32-bit flag whose bits 0–2 give the label type, then a relatively
 * addressed TLangStr, then a 32-bit text-library entry id. The flag is turned into readable text
 * before the rest is read. The id field is handed to SearchHelper for search information.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 标签
    /// </summary>
    partial class TStr : StructBase
    {
        /// <summary>
        /// 因为元件标签也有多语种属性，所以数据结构也按2-文本库来定义。而1-标签暂时保留。
        /// </summary>


        /// <summary>
        /// 文本库条目ID
        /// </summary>


        /// <summary>
        /// 生成结构类型对应的弹出节点
        /// </summary>
        /// <param name="node">要填充的节点</param>
        public override void GenerateStructNode(BinaryReader reader,
            StructNode node, GenerateContext context, string parentId)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "因为元件标签也有多语种属性，所以数据结构也按2-文本库来定义。而1-标签暂时保留。";
            var fieldItem = reader.ReadUInt32(node, "_flag", "_flag",
                "// bit0~2(类型)-(0-无效,1-标签,2-文本库)");
            ExplanFlag(fieldItem);

            // The inline label and the library id are both always read, whatever the type bits
            // say, so the record's byte layout never changes with the type.
            reader.ReadRelativeData(StartReadPosition, node, context,
                () => new TLangStr(), "_opStr", "标签", "->TLangStr");
            var textFieldItem = reader.ReadUInt32(node, "_txtId", "文本库");
            // Registers search information for the id field through SearchHelper, in the same way
            // TFont registers font ids.
            SearchHelper.InitSearchTextInfo(textFieldItem);
        }

        /// <summary>
        /// 解释段的内容
        /// </summary>
        private static void ExplanFlag(FieldItem<UInt32> fieldItem)
        {
            uint value = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(value.GetHexStr());
            // Example: flag 0x02 masks to 2, a text library label. Values 3–7 are reported as
            // abnormal with their value.
            uint typeFlage = value & 0x07;
            switch (typeFlage)
            {
                case 0x00:
                    sb.AppendLine("bit0~2(类型):0-无效");
                    break;
                case 0x01:
                    sb.AppendLine("bit0~2(类型):1-标签");
                    break;
                case 0x02:
                    sb.AppendLine("bit0~2(类型):2-文本库");
                    break;
                default:
                    sb.AppendLine("bit0~2(类型)数据异常:" + (value & 0x07));
                    break;
            }
            fieldItem.Explanation = sb.ToString();
        }
    }
}
