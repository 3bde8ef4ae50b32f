/*
 * Reads a component-size record as two consecutive unsigned 16-bit values, _wd followed by _ht,
 * into the StructNode.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>元件尺寸描述
    /// </summary>
    public partial class Size : StructBase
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
            // Only the root call lets the base class prepare the node; nested calls add the two
            // fields under parentId.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                
            }

            // The stream is read sequentially, so swapping these two lines would swap the values.
            reader.ReadUInt16(node, "_wd", "_wd", parentId: parentId); //->Var
            reader.ReadUInt16(node, "_ht", "_ht", parentId: parentId); //->Var
        }
    };
}
