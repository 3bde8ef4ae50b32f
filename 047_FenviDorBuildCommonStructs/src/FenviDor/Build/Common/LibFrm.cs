/*
 * Parses a table stored as a count, then that many uint ids, then that many 4-byte offsets
 * relative to the table's start. Each id selects both the object that CreateObject builds and the
 * description of its entry. For a count of 2 the layout is the count at +0, the ids at +4 and +8,
 * and the offsets at +12 and +16.
 */
namespace FenviDor.Build.Common
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// 动态链表数据表
    /// 制表格式：
    /// FieldItem number_type count [count]
    /// for (int i=0;i&lt;count;i++) 
    /// {
    ///     FieldItem number_type id[i]
    /// }
    /// for (int i=0;i&lt;count;i++) 
    /// {
    ///     FieldItem relative_address_type t[i] to data
    /// }
    /// </summary>
    internal abstract class LibFrm<T> : StructBase where T : StructBase
    {
        protected LibFrm()
        {
            Items = new List<LibFrmItem<T>>();
        }

        public IList<LibFrmItem<T>> Items { get; private set; }

        protected abstract string GetTypeName();

        /// <summary>
        /// 给指定编号的进程创建由固定结构开始的数据结构段
        /// </summary>
        /// <param name="id">进程标识</param>
        /// <returns>结构树</returns>
        protected abstract T CreateObject(uint id);

        protected abstract string GetDescription(uint id);

        /// <summary>
        /// 从二进制数据源提供的区域段开始填充段对象的字段属性
        /// </summary>
        /// <param name="reader">二进制读取器</param>
        /// <param name="node">段数据结构对象</param>
        /// <param name="context">结构数据</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            FieldItem<uint> countField = reader.ReadUInt32(node, "_n", "_n");
            // Convert.ToInt32 throws OverflowException when the count exceeds int.MaxValue.
            List<FieldItem<uint>> ids = reader.ReadUInt32Array(node, System.Convert.ToInt32(countField.Value), "_ids", "_ids").ToList();
            for (int i = 0; i < countField.Value; i++)
            {
                string fieldTypeName = string.Format("{0}[{1}]", GetTypeName(), i);
                T reference = CreateObject(ids[i].Value);

                // Offsets are measured from StartReadPosition, which the base call sets to where
                // the count begins. A zero offset leaves the offset field without a child node.
                reader.ReadRelativeData(StartReadPosition, node, context, () => reference, string.Format("_itms[{0}]", i), GetDescription(ids[i].Value), fieldTypeName, icon: Icons.ArrayPtrIcon);
            }
        }
    }
}
