/*
 * Reads a list made of a uint count n followed by n uint offsets, each relative to the list's
 * start and pointing to an object from CreateObject. Subclasses supply field names and the type
 * name. They can override ReferenceReaded to post-process each child in tree mode.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FenviDor.Build.Common
{
    /// <summary>
    /// 引用列表.
    /// </summary>
    /// <typeparam name="T">列表项的类型.</typeparam>
    public abstract partial class ReferenceList<T> : StructBase 
        where T : StructBase
    {
        /// <summary>
        /// 根据索引获取字段名.
        /// </summary>
        protected abstract string GetFieldName(int index);

        /// <summary>
        /// 获取类型名.
        /// </summary>
        protected abstract string GetTypeName();

        /// <summary>
        /// 创建新的引用.
        /// </summary>
        protected abstract T CreateObject();



        /// <summary>
        /// 生成节点.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // The base class is skipped in database mode because it rejects a null node.
            // StartReadPosition still has to be set, since it is the origin for every offset.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;
            }

            var n = reader.ReadUInt32(node, "_n", "_n", null, null, parentId, true).Value;

            // n is a uint and i is an int, so the comparison is done in long and does not wrap.
            for (var i = 0; i < n; i++)
            {
                var fieldName = this.GetFieldName(i);

                var fieldDescription = string.Format(this.GetTypeName() + "[{0}]", i);

                // The object is created before its offset is read, so it exists even if the offset
                // turns out to be zero and the object is never read.
                var referObject = this.CreateObject();

                var childNode = reader.ReadRelativeData(this.StartReadPosition, node, context, () => referObject, fieldName, fieldName, fieldDescription, null, Icons.ArrayPtrIcon, parentId, i);
                if (string.IsNullOrEmpty(parentId))
                {
                    // This hook runs only in tree mode. childNode is null when the offset is zero,
                    // and obj may be unread when the offset was zero or the target was skipped as
                    // a cycle.
                    this.ReferenceReaded(childNode, referObject);
                }
            }
        }

        /// <summary>
        /// 读取子节点完成后操作.
        /// </summary>
        protected virtual void ReferenceReaded(StructNode childNode, T obj)
        {
        }
    }
}
