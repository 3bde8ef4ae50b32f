/*
 * Reads scroll settings: a flag word whose bits 0–2 pick the scroll direction, followed by a step
 * and a speed in units of 100 ms. Only the top-level call runs the base setup and attaches the
 * decoded flag. Nested calls simply continue reading from the current position, since nothing here
 * is read relatively.
 */
using FenviDor.Spy.Common.Util;
using System;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 滚动信息
    /// </summary>
    public partial class ScrollInf : StructBase
    {
        /// <summary>
        /// bit0~2(滚动方式)-(0-从左,1-从右,2-从上,3-从下)
        /// </summary>
        /// <summary>
        /// 步长
        /// </summary>
        /// <summary>
        /// 速度(单位百毫秒)
        /// </summary>

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            // The flag must be read first, because step and speed follow it directly in the
            // stream.
            var flag = reader.ReadUInt32(node, nameof(_flag), nameof(_flag), "//bit0~2(滚动方式)-(0-从左,1-从右,2-从上,3-从下)\r\n", null, parentId, false);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flag);
            }
            // Step and speed are unsigned 32-bit values read back to back.
            reader.ReadUInt32(node, nameof(_step), "步长", "步长", null, parentId, false);
            reader.ReadUInt32(node, nameof(_speed), "速度", "速度(单位百毫秒)", null, parentId, false);
        }

        /// <summary>
        /// The explanation holds only the hex value and the direction. Other bits are ignored.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            ExplanMethod(sb, flag);
            fieldItem.Explanation = sb.ToString();

        }
        private static void ExplanMethod(StringBuilder sb, uint flag)
        {
            // Values 0–3 map to from-left, from-right, from-top and from-bottom, and 4–7 are
            // abnormal. For example, 0xA gives 0xA&7 = 2, which is from the top.
            uint ret = flag & 0x0007;

            switch (ret)
            {
                case 0:
                    sb.AppendLine("bit0~2(滚动方式):0-从左");
                    break;

                case 1:
                    sb.AppendLine("bit0~2(滚动方式):1-从右");
                    break;
                case 2:
                    sb.AppendLine("bit0~2(滚动方式):2-从上");
                    break;
                case 3:
                    sb.AppendLine("bit0~2(滚动方式):3-从下");
                    break;
                default:
                    sb.AppendLine("bit0~2(滚动方式)数据异常:" + ret);
                    break;
            }
        }
    }
}
