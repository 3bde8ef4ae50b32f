/*
 * Reads a table in which a uint count n is followed by n uint ids and then n uint offsets. Each
 * offset is relative to where the table starts and points to one item. Subclasses supply the item
 * type name, a factory that builds an item from its id, and a description for each id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FenviDor.Build.Common
{
    /// <summary>
    /// LIB框架.
    /// </summary>
    /// <typeparam name="T">LIB类型.</typeparam>
    public abstract partial class LibFrm<T> : StructBase where T : StructBase
    {
        /// <summary>
        /// 获取LIB类型名.
        /// </summary>
        protected abstract string GetTypeName();

        /// <summary>
        /// 创建新对象.
        /// </summary>
        protected abstract T CreateObject(uint id);

        /// <summary>
        /// 获取描述.
        /// </summary>
        protected abstract string GetDescription(uint id);



        /// <summary>
        /// GenerateStructNode.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // In tree mode, the base class validates its arguments and records the start position.
            // In database mode node may be null, so only the start position is recorded.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;
            }

            // createField makes the count available in database mode too.
            var n = reader.ReadUInt32(node, "_n", "_n", null, null, parentId, true);

            // Convert.ToInt32 throws OverflowException if n exceeds int.MaxValue. The ids are read
            // with createField so ids[i] exists in both modes. With n = 2, the ids occupy bytes 4
            // to 11 and the offsets start at byte 12.
            var ids = reader.ReadUInt32Array(node, Convert.ToInt32(n.Value), "_ids", "_ids", null, parentId, true).ToList();

            for (var i = 0; i < n.Value; i++)
            {
                var fieldDescription = string.Format(this.GetTypeName() + "[{0}]", i);

                var referItem = this.CreateObject(ids[i].Value);

                var tmpI = i;
                // Each offset is read in sequence, and ReadRelativeData restores the stream after
                // every item. tmpI gives the item's database rows a distinct parent key.
                reader.ReadRelativeData(this.StartReadPosition, node, context, () => referItem, string.Format("_itms[{0}]", i), this.GetDescription(ids[i].Value), fieldDescription, null, Icons.ArrayPtrIcon, parentId, tmpI);
            }
        }
    }
}
