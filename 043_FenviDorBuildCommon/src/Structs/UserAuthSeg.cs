/*
 * Decodes a user authentication segment laid out as a user count, one relative pointer per user to
 * a UserAuthLog, a 4-byte magic string, a reserved flag, and then one 32-byte SHA-256 password
 * hash per user. The count read first drives both loops, so the pointer table and the hash table
 * always have the same length.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 安全保护段
    /// <list type="number">
    /// <listheader>
    /// <term>帧ID</term>
    /// <description>值</description>
    /// </listheader>
    /// <item><term>1</term><description>安全保护段</description></item>
    ///  </list>
    /// </summary>
    public partial class UserAuthSeg : StructBase
    {
        /// <summary>
        /// "flag"
        /// </summary>


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // For a nested read, the current position becomes the base for the relative user
                // pointers.
                StartReadPosition = reader.BaseStream.Position;
            }
            var userCount = reader.ReadUInt32(node, "_n", "_n", null, null, parentId, true, false).Value;
            for (var index = 0; index < userCount; index++)
            {
                //参数名
                string fieldName = GetFieldName(index);
                //类型名
                string typeName = string.Format(GetTypeName() + "[{0}]", index);


                //obj用于闭包
                var obj = CreateObject();

                reader.ReadRelativeData(StartReadPosition, node, context,
                    () => obj, fieldName, fieldName, typeName, null, Icons.ArrayPtrIcon, parentId, index);
            }
            // When _n is zero, both loops are skipped and the magic and flag come straight after
            // the count.
            reader.ReadString(node, 4, "_magic", "标志", null, parentId);
            reader.ReadUInt32(node, "_flag", "_flag", "保留", null, parentId, false, false);
            for (var index = 0; index < userCount; index++)
            {
                reader.ReadBytes(node, 32, "_sha256", "密码", null, parentId);
            }
        }

        protected string GetFieldName(int index)
        {
            return string.Format("_users[{0}]", index);
        }
        protected string GetEncryptPwdFieldName(int index)
        {
            return string.Format("_EncryptPwd[{0}]", index);
        }

        protected string GetTypeName()
        {
            return "->UserAuthLog";
        }
        protected UserAuthLog CreateObject()
        {
            return new UserAuthLog();
        }

    }
}
