using System.Collections.Generic;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    class DataItemSet : StructBase
    {
        //DataItemSet	nI*32	数据项设置                 字段名与类型	nItms	4	_items元素个数
        public int _nItms;
        public List<ItemPrm> _items;

        public DataItemSet()

        {
            _items = new List<ItemPrm>();
        }
        /// <summary>
        /// The element count comes first; a zero or negative count reads no items.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            var nItmsV = reader.ReadInt32(node, "_nItms", "_nItms");
            int nItms = nItmsV.Value;

            for (int i = 0; i < nItms; i++)
            {
                // Each item is a relative reference, so items are reached through offsets stored
                // one after another.
                reader.ReadRelativeData(StartReadPosition, node, context, () =>
                {
                    return new ItemPrm();
                }, "items[" + i + "]", "数据项描述", "->ItemPrm");
            }

        }
    }
}
