/*
 * Decodes one user grade protection entry: a flag holding an enable bit and a grade ID, followed
 * by an ASCII password of PasswordSize bytes. UserGrdSeg reads a reference list of these entries,
 * named _users[i].
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 用户分级保护日志
    /// </summary>
    public partial class UserGrdLog : StructBase
    {

        /// <summary>
        /// 密码
        /// </summary>


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", @"//bit0-(ON表示启用)
//bit8~15(等级ID)", null, parentId, false, false);

            if (string.IsNullOrEmpty(parentId))
            {
                ExplainFlag(flagItem);
            }

            // The password field is named "密码" rather than with an underscore field name, and it
            // is read as ASCII whatever the platform's default code page is.
            reader.ReadString(Encoding.ASCII, node, PasswordSize, "密码", "8字节密码", null, parentId);

        }
        private static void ExplainFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // Example: flag 0x0301 has bit0 set (enabled) and grade ID (0x0301 >> 8) & 0xFF = 3;
            // bits 1–7 and 16–31 are not reported.
            sb.AppendLine("bit0" + ((flag & 0x01) == 1 ? ":启用" : ":未启用"));
            sb.Append("等级ID为:" + ((flag >> 8) & 0xFF));

            flagItem.Explanation = sb.ToString();
        }
    }
    /// <summary>
    /// 用户分级密码集合
    /// </summary>
    public partial class UserGrdSeg : ReferenceList<UserGrdLog>
    {
        protected override string GetFieldName(int index)
        {
            return string.Format("_users[{0}]", index);
        }



        protected override string GetTypeName()
        {
            return "->UserGrdLog";
        }
        protected override UserGrdLog CreateObject()
        {
            return new UserGrdLog();
        }
    }
}
