using System.IO;

namespace Serialization.Bundles
{
    /// <summary>
    /// Layout: version, two referenced values, then eight nested items in declared order.
    /// </summary>
    internal class BundleRecord : RecordBase
    {
        public uint Version;
        public object Name;
        public object Description;
        public object Items;
        public object Groups;
        public object Settings;
        public object Metadata;
        public object Resources;
        public object Dependencies;
        public object Extensions;
        public object Attributes;

        /// <summary>
        /// Readers depend on this exact order; adding a field means appending it before
        /// FinishRecord.
        /// </summary>
        public override void lkJmWE9KC4(BinaryWriter writer, SerializationContext context)
        {
            base.lkJmWE9KC4(writer, context);
            RecordWriter recordWriter = new RecordWriter(writer, ipd1o3OZkA());
            WriteVersion(writer, Version);
            WriteValue(writer, Name, context);
            WriteValue(writer, Description, context);
            // A field that is not an EncodableItem throws InvalidCastException and leaves the
            // record partly written.
            recordWriter.Chu1678Ysj((EncodableItem)Items, context);
            recordWriter.Chu1678Ysj((EncodableItem)Groups, context);
            recordWriter.Chu1678Ysj((EncodableItem)Settings, context);
            recordWriter.Chu1678Ysj((EncodableItem)Metadata, context);
            recordWriter.Chu1678Ysj((EncodableItem)Resources, context);
            recordWriter.Chu1678Ysj((EncodableItem)Dependencies, context);
            recordWriter.Chu1678Ysj((EncodableItem)Extensions, context);
            recordWriter.Chu1678Ysj((EncodableItem)Attributes, context);
            // Completes the record after every nested item has been written.
            FinishRecord(recordWriter);
        }

        internal static void WriteVersion(BinaryWriter writer, uint value)
        {
            writer.Write(value);
        }

        internal static void WriteValue(object writer, object value, object context)
        {
            ReferenceWriter.OmILETKBTU(writer, value, context);
        }

        internal static void FinishRecord(RecordWriter recordWriter)
        {
            recordWriter.wBk1xsnVpK();
        }
    }
}
