using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Gauge pointer shape. Three int sizes are followed by two pen/brush pairs, all inline and
    /// read in declaration order.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class MeterShape : StructBase
    {
        /// <summary>
        /// 标志
        /// </summary>
        /// <summary>
        /// 表针宽度
        /// </summary>
        /// <summary>
        /// 表针长度
        /// </summary>
        /// <summary>
        /// 轴心半径
        /// </summary>
        /// <summary>
        /// 表针边框
        /// </summary>
        /// <summary>
        /// 表针颜色
        /// </summary>
        /// <summary>
        /// 轴心边框
        /// </summary>
        /// <summary>
        /// 轴心颜色
        /// </summary>



        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var readIndex = 0;
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);

            // Bits 0~7 select the pointer style.
            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "bit0~7(表针样式)-(1-样式1,2-样式2,...依此类推)", null, parentId);
            if (string.IsNullOrEmpty(parentId))
                ExplanFlag(flagItem);
            // Width, length and axis radius are signed 32-bit values read in this order.
            reader.ReadInt32(node, "_meterWd", "表针宽度", "表针宽度", parentId:parentId);
            reader.ReadInt32(node, "_meterHt", "表针长度", "表针长度", parentId:parentId);
            reader.ReadInt32(node, "_axisRadius", "轴心半径", "轴心半径", parentId: parentId);
            // readIndex runs from 0 to 3 across pointer pen, pointer brush, axis pen and axis
            // brush, so this order must be kept.
            reader.ReadBaseData(node, context, () => new TPen(), "_meterPen", "表针边框", "->TPen", "表针边框", parentId: parentId, currentId: readIndex++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_meterBrh", "表针颜色", "->TBrush", "表针颜色", parentId: parentId, currentId: readIndex++);
            reader.ReadBaseData(node, context, () => new TPen(), "_axisPen", "轴心边框", "->TPen", "轴心边框", parentId: parentId, currentId: readIndex++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_axisBrh", "轴心颜色", "->TBrush", "轴心颜色", parentId: parentId, currentId: readIndex++);
        }
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // The shown style number is bits 0~7 of the flag plus 1, because the build stores the
            // 0-based needle style index. For example, a flag of 1 is shown as style 2.
            sb.AppendLine("bit0~7(表针样式):样式" + ((flag & 0xFF) + 1));
            fieldItem.Explanation = sb.ToString();
        }
   }
}
