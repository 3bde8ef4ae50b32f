using System;
using System.IO;
using Serialization.Addresses;
using Serialization.Contexts;
using Serialization.Encodables;
using Serialization.Records;
using Serialization.Writers;

namespace Serialization.ChecksummedBundles
{
    internal class BundleRecord : RecordBase
    {
        public uint Id;
        public uint Flags;
        public uint Version;
        public uint Checksum;
        public uint Length;
        public object FirstItem;
        public object SecondItem;
        public object ThirdItem;
        public object FourthItem;
        public object FifthItem;
        private AddressValueItem _summary;

        public AddressValueItem GetSummary()
        {
            return _summary;
        }

        public void SetSummary(AddressValueItem value)
        {
            _summary = value;
        }

        /// <summary>
        /// Five unsigned header values come first, then the five items and the summary, in field
        /// order.
        /// </summary>
        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            base.Serialize(writer, context);
            RecordWriter recordWriter = new RecordWriter(writer, GetWriterSettings());
            writer.Write(Id);
            writer.Write(Flags);
            writer.Write(Version);
            writer.Write(Checksum);
            writer.Write(Length);
            // Each object field is cast to EncodableItem. An object of another type throws
            // InvalidCastException before anything further is written, while a null passes the
            // cast.
            recordWriter.WriteItem((EncodableItem)FirstItem, context);
            recordWriter.WriteItem((EncodableItem)SecondItem, context);
            recordWriter.WriteItem((EncodableItem)ThirdItem, context);
            recordWriter.WriteItem((EncodableItem)FourthItem, context);
            recordWriter.WriteItem((EncodableItem)FifthItem, context);
            recordWriter.WriteItem(GetSummary(), context);
            // Complete closes the nested writing after the summary, which is the last item.
            recordWriter.Complete();
        }
    }
}
