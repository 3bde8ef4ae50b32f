/*
 * Reads a pen record made of a 16-bit flag, a 16-bit width and a 32-bit colour. At the top level
 * it also adds a node description and a text decoding of the line type held in the flag's low
 * byte.
 */
using FenviDor.Spy.Common.Util;
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 画笔STRUCT
    /// </summary>
    public partial class TPen : StructBase
    {
        /// <summary>
        /// 标志
        /// </summary>

        /// <summary>
        /// 宽度
        /// </summary>

        /// <summary>
        /// 颜色
        /// </summary>

        /// <summary>
        /// 生成节点树
        /// </summary>
        /// <param name="reader">二进制读取流</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Only the top-level call initialises and labels the node through the base class;
            // nested calls go straight to reading fields at the current stream position.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "画笔";
            }
            var flagField = reader.ReadUInt16(node, "_flag", "_flag", @"bit0~7(类型)-(0-无类型,1-实线,2-长划线,3-虚线,4-点划线,5-点点划线)", parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                // The decoding runs only at the top level and needs the flag to have been read
                // first.
                ExplainFlag(flagField);
            }
            reader.ReadUInt16(node, "_width", "宽度", null, parentId);
            reader.ReadUInt32(node, "_c", "颜色", null, null, parentId, false);
        }

        private static void ExplainFlag(FieldItem<ushort> flagItem)
        {
            ushort flag = flagItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // Only the low byte carries the line type, so the high byte is ignored. For example,
            // flag 0x0103 gives 3, which is a dashed line.
            int type = flag & 0xff;
            // Values 0–5 map to named types; values 6–255 fall to the abnormal branch, which shows
            // the raw value.
            switch (type)
            {
                case 0:
                    // These branches use Append, not AppendLine, so the type text ends the
                    // explanation without a trailing newline.
                    sb.Append("bit0~7(类型):0-无类型");
                    break;
                case 1:
                    sb.Append("bit0~7(类型):1-实线");
                    break;
                case 2:
                    sb.Append("bit0~7(类型):2-长划线");
                    break;
                case 3:
                    sb.Append("bit0~7(类型):3-虚线");
                    break;
                case 4:
                    sb.Append("bit0~7(类型):4-点划线");
                    break;
                case 5:
                    sb.Append("bit0~7(类型):5-点点划线");
                    break;
                default:
                    sb.Append("bit0~7(类型):数据异常" + (flag & 0xff));
                    break;
            }
            // Replaces any earlier explanation on the field item.
            flagItem.Explanation = sb.ToString();
        }
    }
}
