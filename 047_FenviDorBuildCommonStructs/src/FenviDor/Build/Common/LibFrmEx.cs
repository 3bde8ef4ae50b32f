/*
 * Parses a table made of a count, a size value, count inline id structures and count relative
 * offsets to item structures. The ids are parsed in place through ReadBaseData, so the offset
 * table begins wherever the last id's parsing leaves the stream. The items are reached through
 * ReadRelativeData from the table's start. LibFrmExItem pairs an item object with its id object.
 */
namespace FenviDor.Build.Common
{
    using System.Collections.Generic;
    using System.IO;

    internal class LibFrmExItem<T, U>
        where T : StructBase
        where U : StructBase
    {
        /// <summary>
        /// Both parts are required; either one being null throws ArgumentNullException.
        /// </summary>
        public LibFrmExItem(T item, U id)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            if (id == null)
            {
                throw new System.ArgumentNullException("id");
            }

            Item = item;
            Id = id;
        }

        public T Item { get; private set; }

        public U Id { get; private set; }
    }

    /// <summary>
    /// 动态链表数据表（带物理地址）
    /// 制表格式：
    /// FieldItem number_type count [count]
    /// FieldItem number_type id_size 
    /// for (int i=0;i&lt;count;i++) 
    /// {
    ///     FieldItem ID_type id[i]
    /// }
    /// for (int i=0;i&lt;count;i++) 
    /// {
    ///     FieldItem relative_address_type t[i] to data
    /// }
    /// </summary>
    internal abstract class LibFrmEx<T, TIdEx> : StructBase
        where T : StructBase
        where TIdEx : StructBase
    {
        protected uint _idSz;

        protected LibFrmEx()
        {
            Items = new List<LibFrmExItem<T, TIdEx>>();
        }

        public IList<LibFrmExItem<T, TIdEx>> Items { get; private set; }

        protected abstract string GetTypeName();

        protected abstract string GetIDTypeName();

        protected abstract T CreateObject();

        protected abstract TIdEx CreateIDObject();

        protected abstract uint GetIdSize();

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            FieldItem<uint> countField = reader.ReadUInt32(node, "_n", "_n");

            // to read _idSz field from reader
            reader.ReadUInt32(node, "_idSz", "_idSz");

            // _id
            for (int i = 0; i < countField.Value; i++)
            {
                string fieldName = string.Format("_ids[{0}]", i);
                string fieldTypeName = string.Format("{0}[{1}]", GetIDTypeName(), i);

                // Each id gets a fresh object from CreateIDObject and consumes as many bytes as
                // its own parsing reads.
                reader.ReadBaseData(
                    node,
                    context,
                    () => CreateIDObject(),
                    fieldName,
                    fieldName,
                    fieldTypeName);
            }

            // _item
            for (int i = 0; i < countField.Value; i++)
            {
                string fieldName = string.Format("_itms[{0}]", i);
                string fieldTypeName = string.Format("{0}[{1}]", GetTypeName(), i);
                // A fresh item object is created for each entry. A zero offset records the field
                // but creates no child node.
                reader.ReadRelativeData(StartReadPosition, node, context, () => CreateObject(), fieldName, fieldName, fieldTypeName, icon: Icons.ArrayPtrIcon);
            }
        }
    }
}
