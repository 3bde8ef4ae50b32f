using System.IO;
using Serialization.Actions;
using Serialization.Addresses;
using Serialization.Contexts;
using Serialization.Records;
using Serialization.Writers;

namespace Serialization.Lists
{
    internal class ListRecord : RecordBase
    {
        private uint _itemCount;
        private uint _marker;
        private uint _identifier;
        private AddressValueItem _itemRecord;
        private ActionListHolder[] _items;

        public uint GetItemCount()
        {
            return _itemCount;
        }

        public void SetItemCount(uint value)
        {
            _itemCount = value;
        }

        public uint GetMarker()
        {
            return _marker;
        }

        public void SetMarker(uint value)
        {
            _marker = value;
        }

        public uint Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        public AddressValueItem GetItemRecord()
        {
            return _itemRecord;
        }

        public void SetItemRecord(AddressValueItem value)
        {
            _itemRecord = value;
        }

        public ActionListHolder[] GetItems()
        {
            return _items;
        }

        private void SetItems(ActionListHolder[] value)
        {
            _items = value;
        }

        /// <summary>
        /// Layout is base data, item count, marker, identifier, the item record, then every list
        /// entry in array order.
        /// </summary>
        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            base.Serialize(writer, context);
            // One RecordWriter carries all nested items of this record and is completed only after
            // the last entry.
            RecordWriter recordWriter = new RecordWriter(writer, GetWriterSettings());
            // The count written is the stored value, not the array length, so callers must keep
            // the two in step for any reader that relies on it.
            writer.Write(GetItemCount());
            writer.Write(GetMarker());
            writer.Write(Identifier);
            recordWriter.WriteItem(GetItemRecord(), context);
            ActionListHolder[] items = GetItems();
            foreach (ActionListHolder item in items)
            {
                recordWriter.WriteItem(item, context);
            }
            recordWriter.Complete();
        }
    }
}
