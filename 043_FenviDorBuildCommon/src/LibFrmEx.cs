/*
 * Reads a table laid out in three parts. It starts with a uint count n and a uint id size, then n
 * ID structures embedded inline one after another, then n uint offsets relative to the table
 * start. Subclasses supply factories for ID objects and items, and their type names. The ID
 * structures are read first because the offsets follow them directly in the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FenviDor.Build.Common
{
    /// <summary>
    /// 带ID扩展节的LIB框架.
    /// </summary>
    /// <typeparam name="T">LIB类型.</typeparam>
    /// <typeparam name="TIdEx">LIB的ID扩展类型.</typeparam>
    public abstract partial class LibFrmEx<T, TIdEx> : StructBase
        where T : StructBase
        where TIdEx : StructBase
    {
        /// <summary>
        /// 节ID长度.
        /// </summary>

        /// <summary>
        /// 获取LIB类型名.
        /// </summary>
        protected abstract string GetTypeName();

        /// <summary>
        /// 获取ID扩展的类型名（ID类型）.
        /// </summary>
        protected abstract string GetIDTypeName();

        /// <summary>
        /// 创建LIB.
        /// </summary>
        protected abstract T CreateObject();

        /// <summary>
        /// 创建新的LIB扩展.
        /// </summary>
        protected abstract TIdEx CreateIDObject();

        /// <summary>
        /// 获取节ID长度.
        /// </summary>
        protected abstract uint GetIdSize();



        /// <summary>
        /// GenerateStructNode.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Only tree mode calls the base class, which rejects a null node. Database mode just
            // records the table start that the offsets are measured from.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;
            }

            var n = reader.ReadUInt32(node, "_n", "_n", null, null, parentId, true);
            // _idSz is recorded but not used to size the reads. Each ID object consumes as many
            // bytes as its own GenerateStructNode reads.
            reader.ReadUInt32(node, "_idSz", "_idSz", null, null, parentId);

            for (var i = 0; i < n.Value; i++)
            {
                var fieldName = string.Format("_ids[{0}]", i);

                var fieldDescription = string.Format(this.GetIDTypeName() + "[{0}]", i);

                // ReadBaseData reads each ID inline and leaves the stream just after it, so the
                // next ID, and finally the offset table, begin where the previous one ended.
                reader.ReadBaseData(node, context, this.CreateIDObject, fieldName, fieldName, fieldDescription, null, null, parentId, i);
            }

            for (var i = 0; i < n.Value; i++)
            {
                var fieldName = string.Format("_itms[{0}]", i);

                var fieldDescription = string.Format(this.GetTypeName() + "[{0}]", i);

                var tmpI = i;
                // Items use currentId values n to 2n-1, so their database keys never collide with
                // the IDs' 0 to n-1. For example, with n = 3 the IDs get 0, 1, 2 and the items get
                // 3, 4, 5.
                reader.ReadRelativeData(this.StartReadPosition, node, context, this.CreateObject, fieldName, fieldName, fieldDescription, null, Icons.ArrayPtrIcon, parentId, tmpI + (int)n.Value);
            }
        }
    }

    /// <summary>
    /// 带ID扩展节的LIB项.
    /// </summary>
    /// <typeparam name="T">LIB类型.</typeparam>
    /// <typeparam name="U">LIB的ID扩展类型.</typeparam>
    public partial class LibFrmExItem<T, U>
        where T : StructBase
        where U : StructBase
    {


    }
}
