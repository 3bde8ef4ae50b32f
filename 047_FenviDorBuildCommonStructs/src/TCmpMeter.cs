/*
 * Decodes a meter graphic component from a binary stream into a StructNode tree.
 * GenerateStructNode reads the flag word and hands it straight to ExplanFlag, which attaches an
 * ON/OFF breakdown of bits 13 and 16. It then reads the inline area and arc, followed by relative
 * entries for the read address, minimum and maximum, scale range, shape, scale, display control
 * and dynamic graphic. All reads share one reader and must follow the stream's field order.
 */
using System.Text;
using ICSharpCode.Core;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 仪表图形构件
    /// </summary>
    partial class TCmpMeter : StructBase
    {
        /// <summary>
        /// 状态字0;
        /// </summary>

        /// <summary>
        /// 区域
        /// </summary>

        /// <summary>
        /// 弧度范围
        /// </summary>

        /// <summary>
        /// 读地址
        /// </summary>

        /// <summary>
        /// 最小值
        /// </summary>

        /// <summary>
        /// 最大值
        /// </summary>

        /// <summary>
        /// 标尺范围
        /// </summary>

        /// <summary>
        /// 目标区域的形状
        /// </summary>

        /// <summary>
        /// 刻度
        /// </summary>

        /// <summary>
        /// 显现控制
        /// </summary>

        /// <summary>
        /// 动态图形
        /// </summary>


        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            base.GenerateStructNode(reader, node, context);
            // ExplanFlag runs on the returned field item before the next read, so the explanation
            // is attached as soon as the flag is known.
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag",
                                         "//bit0\r\n//bit13(显示标尺范围)\r\n//bit16(显示刻度)\r\n"));
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "_rt", "->Rect");
            reader.ReadBaseData(node, context, () => new Arc(), "_arc", "_arc", "->Arc");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_read", "读地址", "->Var", "读地址");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_minVal", "最小值", "->Var", "最小值");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_maxVal", "最大值", "->Var", "最大值");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new ScaleRange(), "_sclRng", "标尺范围", "->ScaleRange", "标尺范围");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new MeterShape(), "_shape", "目标区域", "->MeterShape", "目标区域");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new ScaleInf(), "_scl", "刻度", "->ScaleInf", "刻度");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", "显现控制");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "动态图形", "->DynaGraphCtrl", "动态图形");
        }

        /// <summary>
        /// Tests each bit by shifting it to position 0 and masking with 1. For example, flag
        /// 0x12000 has bit13 (0x2000) and bit16 (0x10000) set, so both lines read ON; flag 0 makes
        /// both read OFF. The last line uses Append, so the text has no trailing newline.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            uint flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((((flag >> 13) & 0x01) == 0x01) ? "bit13(显示标尺范围):ON" : "bit13(显示标尺范围):OFF");
            sb.Append((((flag >> 16) & 0x01) == 0x01) ? "bit16(显示刻度):ON" : "bit16(显示刻度):OFF");
            fieldItem.Explanation = sb.ToString();
        }
    }
}
