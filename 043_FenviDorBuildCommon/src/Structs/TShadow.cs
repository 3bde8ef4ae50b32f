/*
 * Reads a font shadow record: a nested Point giving the offset, read through ReadBaseData as child
 * 0, followed by a 32-bit colour. At the top level the base class sets up the node first.
 */
using FenviDor.Spy.Common.Util;
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 字体阴影STRUCT
    /// </summary>
    public partial class TShadow : StructBase
    {

        /// <summary>
        /// 颜色
        /// </summary>


        /// <summary>
        /// 生成节点树
        /// </summary>
        /// <param name="reader">二进制读取流</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            // The Point must be read before the colour because that is the order of the fields in
            // the stream.
            reader.ReadBaseData(node, context, () => { return new Point(); }, "_offs",
                "偏移", "->Point", null, null, parentId, 0);
            reader.ReadUInt32(node, "_c", "颜色", null, null, parentId, false);
        }
    }
}
