/*
 * Reads a DataScaleInf record: a 32-bit _flag, a relative ScaleInf reference _scl and two relative
 * Var references _lmts[0] and _lmts[1] for the self-set limits, numbered 0 to 2. For a top-level
 * read, the flag is decoded into the limit source from bits 0 to 2 and the channel number from
 * bits 24 to 31.
 */
using System;
using System.IO;
using System.Text;


namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 数据轴刻度类
    /// </summary>
    public partial class DataScaleInf : StructBase
    {



        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "数据轴刻度";
            }
            else
            {
                // A nested record takes the position before its flag as the base for all three
                // relative references.
                StartReadPosition = reader.BaseStream.Position;
            }

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "//bit0~2(上下限来源)-(0-使用通道i最大最小值,1-自设定最大最小值)\t\t\t\t\r\n"
                + "//bit24~31(通道i)\r\n", null, parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }

            reader.ReadRelativeData(StartReadPosition, node, context, () => new ScaleInf(), "_scl", "刻度信息", "->ScaleInf", "刻度信息", null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_lmts[0]", "_lmts[0]", "->Var[]", "自设定[0]最小值", null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_lmts[1]", "_lmts[1]", "->Var[]", "自设定[1]最大值", null, parentId, currentId++);
        }

        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // Only bits 0 to 2 are compared with 1, so channel bits set in 24 to 31 do not change
            // the source shown. For example, 0x02000001 shows source 1 and channel
            // 2.
            sb.AppendLine((flag & 0x7) == 1 ? "bit0~2(上下限来源)-1-自设定最大最小值" : "bit0~2(上下限来源)-0-使用通道i最大最小值");
            // The source line treats only the value 1 as self-set, so 0 and 2 to 7 all show the
            // channel-limit text. The channel takes the whole top byte and ranges from 0 to 255.
            sb.AppendLine("通道为:" + ((flag >> 24) & 0xFF));
            fieldItem.Explanation = sb.ToString();
        }
    }
}
