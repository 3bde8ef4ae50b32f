/*
 * Writes a count followed by one slot for each entry of _items, then appends the items in list
 * order.
 */
using System;
using System.Collections.Generic;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 数据状态基本参数
    /// </summary>
    [Serializable]
    public partial class DataItemSet : StructBase {

        public int _nItms;
        public IList<ItemPrm> _items;

        public DataItemSet() {
            _items = new List<ItemPrm>(); 
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);
            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            // _nItms is written as stored, while the number of slots comes from _items.Count. For
            // example, three items give 4 + 12 = 16 inline bytes.
            writer.Write(_nItms);
            foreach (var itm in _items) {
                refWriter.AddReference(itm, context);
            }
            refWriter.WriteReferences();
        }
    }
}
