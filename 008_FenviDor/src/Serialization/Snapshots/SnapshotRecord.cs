using System.IO;

namespace Serialization.Snapshots
{
    /// <summary>
    /// Writes base fields, then its own values in a fixed order; readers must consume them in
    /// exactly this sequence.
    /// </summary>
    internal class SnapshotRecord : RecordBase
    {
        public uint Id;
        public object Title;
        public object Subtitle;
        public int Count;
        public object Body;
        public object Footer;
        public object Owner;
        public object Tags;
        public object Children;
        public object Links;
        public object Parents;
        public object Attachments;
        public object Notes;
        public object Markers;
        public object Labels;
        public object Anchors;
        public object Tokens;

        /// <summary>
        /// Any reordering, insertion or removal of a write here changes the stream layout for this
        /// record type.
        /// </summary>
        public override void lkJmWE9KC4(BinaryWriter writer, SerializationContext context)
        {
            base.lkJmWE9KC4(writer, context);
            // Nested items go through this writer, while scalars and references go straight to the
            // underlying stream between them.
            RecordWriter recordWriter = new RecordWriter(writer, ipd1o3OZkA());
            WriteUInt32(writer, Id);
            WriteObject(writer, Title, context);
            WriteObject(writer, Subtitle, context);
            // Count is signed here, unlike Id, so the two four-byte slots are not interchangeable.
            WriteInt32(writer, Count);
            WriteObject(writer, Body, context);
            WriteObject(writer, Footer, context);
            WriteObject(writer, Owner, context);
            WriteObject(writer, Tags, context);
            // Each nested field is cast to EncodableItem; a value of another type throws
            // InvalidCastException before anything more is written.
            recordWriter.Chu1678Ysj((EncodableItem)Children, context);
            recordWriter.Chu1678Ysj((EncodableItem)Links, context);
            recordWriter.Chu1678Ysj((EncodableItem)Parents, context);
            recordWriter.Chu1678Ysj((EncodableItem)Attachments, context);
            recordWriter.Chu1678Ysj((EncodableItem)Notes, context);
            recordWriter.Chu1678Ysj((EncodableItem)Markers, context);
            recordWriter.Chu1678Ysj((EncodableItem)Labels, context);
            recordWriter.Chu1678Ysj((EncodableItem)Anchors, context);
            recordWriter.Chu1678Ysj((EncodableItem)Tokens, context);
            // Must run after all nested items so the record is completed only once its contents
            // are written.
            CompleteWrite(recordWriter);
        }

        internal static void WriteUInt32(BinaryWriter writer, uint value)
        {
            writer.Write(value);
        }

        internal static void WriteObject(object writer, object value, object context)
        {
            ReferenceWriter.OmILETKBTU(writer, value, context);
        }

        internal static void WriteInt32(BinaryWriter writer, int value)
        {
            writer.Write(value);
        }

        internal static void CompleteWrite(RecordWriter recordWriter)
        {
            recordWriter.wBk1xsnVpK();
        }
    }
}
