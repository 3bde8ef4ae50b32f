/*
 * Reads a time-axis scale record made of a 32-bit flag followed by offsets, relative to
 * StartReadPosition, to a ScaleInf and a TimeFmt. At the top level the node gets a description,
 * and the flag gets an explanation of its label source.
 */
using FenviDor.Spy.Common.Util;
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 时间轴刻度STRUCT
    /// </summary>
    public partial class TimeScaleInf : StructBase
    {
        /// <summary>
        /// 标志
        /// </summary>
        /// <summary>
        /// 刻度信息
        /// </summary>
        /// <summary>
        /// 日期时间格式
        /// </summary>

        /// <summary>
        /// 生成节点树
        /// </summary>
        /// <param name="reader">二进制读取流</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "时间轴刻度";
            }
            else
            {
                // Nested reads capture their start position here, because both offsets below are
                // measured from it.
                StartReadPosition = reader.BaseStream.Position;
            }
            var flagField = reader.ReadUInt32(node, "_flag", "_flag", @"//bit0~2(刻度标签来源)-(0-点数刻度,1-时间刻度)",
                null, parentId, false);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagField);
            }
            // The post-increment gives ScaleInf id 0 and TimeFmt id 1, so swapping the two reads
            // would also swap the ids.
            reader.ReadRelativeData(StartReadPosition, node, context, () => { return new ScaleInf(); }, "_scl",
                        "刻度信息", "->ScaleInf", "刻度信息", null, parentId, currentId++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => { return new TimeFmt(); }, "_time",
            "日期时间格式", "->TimeFmt", "日期时间格式", null, parentId, currentId++);
        }

        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            uint flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // Only an exact value of 1 in bits 0–2 counts as a time scale; every other value, 2–7
            // included, is shown as a point-count scale. For example, flag 0x0A gives 2, which is
            // shown as a point count.
            sb.AppendLine((flag & 0x07) == 0x01 ? "bit0~2(刻度标签来源)-1-时间刻度" : "bit0~2(刻度标签来源)-0-点数刻度");
            fieldItem.Explanation = sb.ToString();
        }
    }
}
