/*
 * Reads a multi-language label record made of a 16-bit flag, a 16-bit character count, an offset
 * to the label text measured from the record start, and a 32-bit second flag. TLangStrOffsTab
 * plugs TLangStr into the generic offset-table reader by supplying its type name and a factory for
 * new instances.
 */
using FenviDor.Spy.Common.Util;
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 多语种标签STRUCT
    /// </summary>
    public partial class TLangStr : StructBase
    {
        /// <summary>
        /// 标志
        /// </summary>

        /// <summary>
        /// 标签数据
        /// </summary>

        /// <summary>
        /// 标志2
        /// </summary>

        /// <summary>
        /// 生成节点树
        /// </summary>
        /// <param name="reader">二进制读取流</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Nested reads record their own start position, because the text offset below is
            // resolved relative to StartReadPosition.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            reader.ReadUInt16(node, "_flag", "_flag", null, parentId);
            // The callback captures n and uses it as the length of the text, which the field
            // description says stores each character as one UINT16.
            var n = reader.ReadUInt16(node, "_n", "标签长度", null, parentId, true).Value;
            reader.ReadRelativeData(StartReadPosition, node, context, (n2) =>
            {
                // The text is placed under a child id derived from parentId with index 0.
                reader.ReadUnicode(n2, Convert.ToInt32(n), "_str", "标签内容", null, CommonUtil.GenerateNewParentId(parentId, 0));
            }, "_str", "标签内容", "UnicodeString", "标签内容(用UINT16存储一个字符的Unicode编码)", null, parentId);
            // The low 16 bits carry a custom code, where 0 means none.
            reader.ReadUInt32(node, "_flag2", "//bit0~15(自定义编码, 0表示无效)", null, null, parentId, false);
        }
    }

    /// <summary>
    /// 多语种标签偏移表STRUCT
    /// </summary>
    public partial class TLangStrOffsTab : ObjectOffsetTab<TLangStr>
    {
        /// <summary>
        /// 获取类型名称
        /// </summary>
        /// <returns>类型名称</returns>
        protected override string GetTypeName()
        {
            return "->TLangStr";
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns>对象</returns>
        protected override TLangStr CreateObject()
        {
            return new TLangStr();
        }
    }
}
