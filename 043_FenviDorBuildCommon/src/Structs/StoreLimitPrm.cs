/*
 * Decodes the constraints for storage-area operations, which consist of a single 32-bit flag whose
 * low eight bits give the type. For the root record the flag is explained by ExplanFlag.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>存储区操作时的约束条件
	/// </summary>
    public partial class StoreLimitPrm : StructBase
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
            }

            // The type occupies bits 0 to 7, so it equals flag & 0xFF; for 0x102 that gives 2.
            FieldItem<uint> flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0~7(类型)-(1-按事件分组,2-事件编号)", parentId:parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                //解释
                ExplanFlag(flag);
            }
        }

        /// <summary>
        /// The explanation holds only the flag in hex; the type bits are not broken out separately.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> flagItem)
        {
            uint flag = flagItem.Value;
            var msg = new System.Text.StringBuilder();
            msg.Append("flag:");
            msg.AppendLine(flag.GetHexStr());
            flagItem.Explanation = msg.ToString();
        }
    }
}
