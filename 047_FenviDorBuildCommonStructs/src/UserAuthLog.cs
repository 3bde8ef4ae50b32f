/*
 * Reads a user authorisation record, in this order: a 32-bit flag, a user name of NameSize bytes,
 * an ASCII password of PasswordSize bytes, a 32-bit permission mask and a 32-bit auto-logout time
 * in minutes. The permission mask is then expanded into a list of the bits that are set.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    partial class UserAuthLog : StructBase
    {
        /// <summary>
        /// flag bit0-(ON表示启用)
        /// </summary>







        /// <summary>
        /// 用户密码8字节
        /// </summary>

        /// <summary>
        /// 权限标志,bit0~bit31-ON表示具有对应权限(最多32级)
        /// </summary>

        /// <summary>
        /// 无操作时自动注销的时间(单位分)
        /// </summary>


        /// <summary>
        /// 生成结构类型对应的弹出节点
        /// </summary>
        /// <param name="node">要填充的节点</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag", "bit0-(ON表示启用)");
            reader.ReadString(node, NameSize, "_name", "用户名");
            reader.ReadString(Encoding.ASCII, node, PasswordSize, "密码", "8字节密码");
            FieldItem<uint> authValItem = reader.ReadUInt32(node, "_authVal", "权限标志",
                "权限标志,bit0~bit31-ON表示具有对应权限(最多32级)");
            ExplainAuthVal(authValItem);
            reader.ReadUInt32(node, "_escTm", "无操作时自动注销的时间(单位分)",
                "无操作时自动注销的时间(单位分)");
        }

        /// <summary>
        /// 解释权限值
        /// </summary>
        private static void ExplainAuthVal(FieldItem<uint> valItem)
        {
            uint value = valItem.Value;
            var sb = new StringBuilder();
            sb.Append("authVal: ");
            sb.AppendLine(value.GetHexStr());
            // Lists only the set bits, numbering permissions from 1. Example: 0x05 has bits 0 and
            // 2 set, giving 权限1 and 权限3. A zero mask yields just the hex line.
            for (int i = 0; i < NameSize; i++)
            {
                if (((value >> i) & 0x01) == 0x01)
                {
                    sb.AppendLine("bit" + i + ":权限" + (i + 1) + ":ON");
                }
            }
            valItem.Explanation = sb.ToString();
        }
    }
}
