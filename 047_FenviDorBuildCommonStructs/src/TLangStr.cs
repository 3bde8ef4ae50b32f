/*
 * Reads a language string record: a 16-bit flag, a 16-bit character count, the string itself
 * through a relative read, and finally a 32-bit second flag.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    internal class TLangStr : StructBase
    {
        public UInt16 _flag;

        public string _str;

        public UInt32 _flag2;

        /// <summary>
        /// 生成结构类型对应的弹出节点
        /// </summary>
        /// <param name="node">要填充的节点</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt16(node, "_flag", "_flag");

            // The count is kept in a local so the lambda below can use it when the relative read
            // runs. It counts UINT16 characters, not bytes.
            var countItem = reader.ReadUInt16(node, "_n", "标签长度");
            UInt16 count = countItem.Value;

            reader.ReadRelativeData(StartReadPosition, node, context, t =>
            {
                reader.ReadUnicode(t, Convert.ToInt32(count), "_str", "标签内容");
            }, "_str", "标签内容", "UnicodeString", "标签内容(用UINT16存储一个字符的Unicode编码)");
            reader.ReadUInt32(node, "_flag2", "//bit0~15(自定义编码, 0表示无效)");
        }
    }
}
