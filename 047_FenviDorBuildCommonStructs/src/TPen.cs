/*
 * Decodes a pen record: a 16-bit flag, a 16-bit width and a 32-bit colour, read in that order.
 * Only the low byte of the flag is interpreted, as the line style, and that text is attached to
 * the flag field as its explanation.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 画笔
    /// </summary>
    internal class TPen : StructBase
    {
        public UInt16 _flag;

        public UInt16 _width;

        public UInt32 _c;

        /// <summary>
        /// 生成结构类型对应的弹出节点
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node,
            GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "画笔";
            FieldItem<UInt16> flagItem = reader.ReadUInt16(node, "_flag",
                "_flag", "bit0~7(类型)-(0-无类型,1-实线,2-长划线,3-虚线,4-点划线,5-点点划线)");
            ExplainFlag(flagItem);
            reader.ReadUInt16(node, "_width", "宽度");
            reader.ReadUInt32(node, "_c", "颜色");
        }

        private static void ExplainFlag(FieldItem<UInt16> flagItem)
        {
            ushort value = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(value.GetHexStr());
            // Only bits 0–7 select the style; the high byte is ignored. Example: 0x0103 masks to
            // 3, a dashed line, while a low byte of 6 or more goes to the default branch and is
            // reported as abnormal with its value.
            switch (value & 0xFF)
            {
                case 0x00:
                    sb.Append("bit0~7(类型):0-无类型");
                    break;
                case 0x01:
                    sb.Append("bit0~7(类型):1-实线");
                    break;
                case 0x02:
                    sb.Append("bit0~7(类型):2-长划线");
                    break;
                case 0x03:
                    sb.Append("bit0~7(类型):3-虚线");
                    break;
                case 0x04:
                    sb.Append("bit0~7(类型):4-点划线");
                    break;
                case 0x05:
                    sb.Append("bit0~7(类型):5-点点划线");
                    break;
                default:
                    sb.Append("bit0~7(类型):数据异常" + (value & 0xFF));
                    break;
            }
            flagItem.Explanation = sb.ToString();
        }
    }
}
