/*
 * Reads a time-axis scale record: a 32-bit flag, then a relatively addressed ScaleInf, then a
 * relatively addressed TimeFmt. Bits 0–2 of the flag choose between point-count and time labels,
 * and they are explained before the two nested reads.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class TimeScaleInf : StructBase
    {
        public UInt32 _flag;

        /// <summary>
        /// 时间轴刻度，多语种指向数组，每项对应一个语种
        /// </summary>
        public ScaleInf _scl;

        /// <summary>
        /// 日期时间格式，多语种指向数组，每项对应一个语种
        /// </summary>
        public TimeFmt _time;

        /// <summary>
        /// 生成结构类型对应的弹出节点
        /// </summary>
        /// <param name="node">要填充的节点</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node,
            GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "时间轴刻度";
            var fieldItem = reader.ReadUInt32(node, "_flag",
                "_flag", "//bit0~2(刻度标签来源)-(0-点数刻度,1-时间刻度)");
            //Flag标志
            ExplanFlag(fieldItem);

            //——  ScaleInf 刻度信息
            reader.ReadRelativeData(StartReadPosition, node, context,
                () => new ScaleInf(), "_scl",
                "刻度信息", "->ScaleInf", "刻度信息");

            //——  TimeFmt 时间格式
            reader.ReadRelativeData(StartReadPosition, node, context,
                () => new TimeFmt(), "_time",
                "日期时间格式", "->TimeFmt", "日期时间格式");
        }

        /// <summary>
        /// 解释段内容
        /// </summary>
        private void ExplanFlag(FieldItem<UInt32> fieldItem)
        {
            var value = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(value.GetHexStr());
            // Only the exact value 1 is reported as a time scale. Bits 0–2 equal to 0, or to any
            // other value from 2 to 7, are reported as a point-count scale. Example: 0x09 masks to
            // 1, a time scale.
            sb.AppendLine((value & 0x07) == 0x01
                ? "bit0~2(刻度标签来源)-1-时间刻度"
                : "bit0~2(刻度标签来源)-0-点数刻度");
            fieldItem.Explanation = sb.ToString();
        }
    }
}
