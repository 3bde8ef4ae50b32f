/*
 * Decodes a user-list component record: a nested TCmpList base block, then a user flag word and a
 * popup window value. It builds a readable explanation of the flag only when the record is the
 * root.
 */
using System;
using System.IO;
using System.Text;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpUserLst : StructBase
    {
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;//此时起始值为当前字段起始偏移位置
            }

            // The list base block always takes child id 0, since it is the only nested structure
            // read here.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new TCmpList(), "_lst", "列表基础数据", "->TCmpList", "列表基础数据", null, parentId, 0);
            var fieldItem = reader.ReadUInt32(node, "_userFlg", "_userFlg", "//bit0(浏览详细信息)\r\n" +
                                      "//bit1~2(弹出方式)-(0-单击,1-双击)\r\n", null, parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanUserFlg(fieldItem);
            }
            reader.ReadUInt32(node, "_pop", "弹出窗口", "弹出窗口", null, parentId);
        }

        /// <summary>
        /// Writes the hex value, a bit 0 line, then the popup mode from bits 1 and 2. For 0x3, bit
        /// 0 is ON and (0x3 &gt;&gt; 1) &amp; 0x3 = 1, which means double click.
        /// </summary>
        private static void ExplanUserFlg(FieldItem<uint> fieldItem)
        {
            var value = fieldItem.Value;
            var builder = new StringBuilder();
            builder.Append("_userFlg:");
            builder.AppendLine(value.GetHexStr());
            builder.AppendLine(((value & 0x1) == 0x1) ? "bit0(浏览详细信息):ON" : "bit0(浏览详细信息):OFF");
            ExplanPop(builder, value);
            fieldItem.Explanation = builder.ToString();
        }

        private static void ExplanPop(StringBuilder sb, uint uflg)
        {
            var value = (uflg >> 1) & 0x3;
            switch (value)
            {
                case 0:
                    sb.Append("bit1~2(弹出方式):0-单击");
                    break;
                case 1:
                    sb.Append("bit1~2(弹出方式):1-双击");
                    break;
                // Values 2 and 3 fit in the two bits but have no defined popup mode, so they are
                // shown as abnormal data.
                default:
                    sb.Append("bit1~2(弹出方式)数据异常:" + value);
                    break;
            }
        }
    }
}
