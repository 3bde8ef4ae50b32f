/*
 * Reads a user authorisation segment: a 32-bit count, that many relatively addressed UserAuthLog
 * entries, a 4-byte marker string, a 32-bit reserved flag, then one 32-byte password digest per
 * user. The same count drives both loops, so the digest block always has exactly one entry per
 * user entry. The References list, _magic and _sha256s are set up in memory and are not touched by
 * the read path.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    internal class UserAuthSeg : StructBase
    {
        /// <summary>
        /// 用户权限段参考列表
        /// </summary>
        public List<UserAuthLog> References { get; private set; }

        /// <summary>
        /// "flag"
        /// </summary>
        public string _magic = "flag";

        public UInt32 _flag;

        public EncryptSha256[] _sha256s;

        /// <summary>
        /// 引用段
        /// </summary>
        public UserAuthSeg()
        {
            References = new List<UserAuthLog>();
        }

        /// <summary>
        /// 生成结构类型对应的弹出节点
        /// </summary>
        /// <param name="node">要填充的节点</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            // The count is unsigned. With 0, no entries or digests are read, only the marker and
            // the flag.
            UInt32 count = reader.ReadUInt32(node, "_n", "_n").Value;

            // 将二进制文件中的数据读到弹出节点中
            for (int i = 0; i < count; i++)
            {
                // Each entry is shown under an indexed name, _users[0], _users[1] and so on, typed
                // ->UserAuthLog[i].
                string fieldName = GetFieldName(i);
                string typeName = string.Format(GetTypeName() + "[{0}]", i);
                // The object is created before the read and the factory lambda just returns it, so
                // each iteration hands over its own instance.
                UserAuthLog obj = CreateObject();
                reader.ReadRelativeData(StartReadPosition, node, context,
                    () => { return obj; }, fieldName, fieldName, typeName, null, Icons.ArrayPtrIcon);
            }
            reader.ReadString(node, 4, "_magic", "标志");
            reader.ReadUInt32(node, "_flag", "_flag", "保留");
            for (int i = 0; i < count; i++)
            {
                // Each digest is read as 32 raw bytes, the size of a SHA-256 hash, and all of them
                // share the display name _sha256.
                reader.ReadBytes(node, 32, "_sha256", "密码");
            }
        }

        /// <summary>
        /// 获取字段名
        /// </summary>
        protected string GetFieldName(int index)
        {
            return string.Format("_users[{0}]", index);
        }

        /// <summary>
        /// 获取字段名
        /// </summary>
        protected string GetEncryptPwdFieldName(int index)
        {
            return string.Format("_EncryptPwd[{0}]", index);
        }

        /// <summary>
        /// 返回类型名
        /// </summary>
        protected string GetTypeName()
        {
            return "->UserAuthLog";
        }

        /// <summary>
        /// 创建结构
        /// </summary>
        protected UserAuthLog CreateObject()
        {
            return new UserAuthLog();
        }
    }
}
