/*
 * Decodes a word-switch component record: a nested TCmpButton base block, the switch flag word,
 * then read and write address Vars, with child ids 0, 1 and 2. For a root record, ExplanFlag adds
 * a readable breakdown of bit 12, the switch function in bits 16~18 and the action ID in bits
 * 20~23.
 */
using System;
using System.IO;
using System.Text;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpWordSw : StructBase
    {
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;//此时起始值为当前字段起始偏移位置
            }

            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new TCmpButton(), "_button", "按钮基础数据", "->TCmpButton", "按钮基础数据", null, parentId, currentId++);
            var fieldItem = reader.ReadUInt32(node, "_swFlg", "_swFlg", "//bit12(不循环)\r\n" +
                                                              "//bit16~18(切换功能)-(0-加,1-减,)\r\n" +
                                                              "//bit20~23(动作ID)-( 0x1-按下,0x2-弹起)\r\n", null, parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(fieldItem);
            }
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_read", "读地址", "->Var", "读地址", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_write", "写地址", "->Var", "写地址", null, parentId, currentId++);
        }

        /// <summary>
        /// Lines follow the order bit 12, switch function, action. For example, 0x00211000 gives
        /// bit12 ON, (value &gt;&gt; 16) &amp; 0x7 = 1 for subtract, and (value &gt;&gt; 20) &amp;
        /// 0xF = 2 for release. Bits outside these three ranges are not reported.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var value = fieldItem.Value;
            var builder = new StringBuilder();
            builder.Append("flag:");
            builder.AppendLine(value.GetHexStr());
            builder.AppendLine(((((value >> 12) & 0x1) == 0x1) ? "bit12(不循环):ON" : "bit12(不循环):OFF"));
            ExplanSw(builder, value);
            ExplanAction(builder, value);
            fieldItem.Explanation = builder.ToString();
        }

        /// <summary>
        /// Only action IDs 1 (press) and 2 (release) are named, so 0 and 3 to 15 fall into the
        /// abnormal branch.
        /// </summary>
        private static void ExplanAction(StringBuilder sb, uint flag)
        {
            var value = (flag >> 20) & 0xF;
            switch (value)
            {
                case 1:
                    sb.AppendLine("bit20~23(动作ID):0x1-按下");
                    break;
                case 2:
                    sb.AppendLine("bit20~23(动作ID):0x2-弹起");
                    break;
                default:
                    sb.AppendLine("bit20~23(动作ID)数据异常:" + value);
                    break;
            }
        }

        /// <summary>
        /// Three bits allow 0 to 7, but only 0 (add) and 1 (subtract) are defined; the rest are
        /// shown as abnormal.
        /// </summary>
        private static void ExplanSw(StringBuilder sb, uint flag)
        {
            var value = (flag >> 16) & 0x7;
            switch (value)
            {
                case 0:
                    sb.AppendLine("bit16~18(切换功能):0-加");
                    break;
                case 1:
                    sb.AppendLine("bit16~18(切换功能):1-减");
                    break;
                default:
                    sb.AppendLine("bit16~18(切换功能)数据异常:" + value);
                    break;
            }
        }
    }
}
