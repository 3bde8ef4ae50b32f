/*
 * Decodes a sound record (beep and audio) into a StructNode: a 16-bit flag, a 16-bit beep duration
 * and a relative pointer to an AudioInf. For the root record the flag is also explained bit by bit
 * through ExplanFlag.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 声音(蜂鸣和音频)
    /// </summary>
    public partial class SndInf : StructBase
    {
        /// <summary>
        /// 从二进制流中生成结构节点信息
        /// </summary>
        /// <param name="reader">二进制流</param>
        /// <param name="node">结构节点信息</param>
        /// <param name="context">上下文信息</param>
        /// <param name="parentId">父id</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context,
                                                string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "声音(蜂鸣和音频)";
            }
            else //非根节点才用到StartReadPosition来计算偏移
            {
                // Nested records base the relative pointer on their own starting position.
                StartReadPosition = reader.BaseStream.Position;
            }

            FieldItem<ushort> flag = reader.ReadUInt16(node, "_flag", "_flag", "//bit0(使用蜂鸣)\r\n" +
                                                                               "//bit1(持续蜂鸣直到恢复)", parentId: parentId); //->Var   
            // The explanation is produced only for the root record.
            if (string.IsNullOrEmpty(parentId))
            {
                //解释
                ExplanFlag(flag);
            }
            // Worked value: a duration of 20 means two seconds.
            reader.ReadUInt16(node, "_beeps", "蜂鸣时间", "蜂鸣时间,单位百毫秒", parentId: parentId); //->Var   
            // The only pointer in this record, read after the two 16-bit fields.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new AudioInf(), "aud", "音频",
                                    "->AudioInf", parentId: parentId);
        }

        /// <summary>
        /// Reports the hex value and bits 0 and 1 as ON/OFF; other bits are not described. Example:
        /// 0x0002 yields bit0 OFF and bit1 ON.
        /// </summary>
        private static void ExplanFlag(FieldItem<ushort> fieldItem)
        {
            ushort flag = fieldItem.Value;
            var msg = new System.Text.StringBuilder();
            msg.Append("flag:");
            msg.AppendLine(flag.GetHexStr());
            msg.AppendLine((flag & 0x1) == 1 ? "bit0(使用蜂鸣):ON" : "bit0(使用蜂鸣):OFF");
            msg.Append(((flag >> 1) & 0x1) == 1 ? "bit1(持续蜂鸣直到恢复):ON" : "bit1(持续蜂鸣直到恢复):OFF");
            fieldItem.Explanation = msg.ToString();
        }
    }
}
