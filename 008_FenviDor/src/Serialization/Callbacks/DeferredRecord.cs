using System;
using System.IO;

namespace Serialization.Callbacks
{
    /// <summary>
    /// Entries are written through a callback registered on the record writer rather than inline.
    /// </summary>
    internal class DeferredRecord : RecordBase
    {
        public object Header;
        public uint HeaderVersion;
        public object Footer;
        public uint FooterVersion;
        public object Entries;

        public override void lkJmWE9KC4(BinaryWriter writer, SerializationContext context)
        {
            base.lkJmWE9KC4(writer, context);
            RecordWriter recordWriter = new RecordWriter(writer, ipd1o3OZkA());
            recordWriter.Chu1678Ysj((EncodableItem)Header, context);
            WriteCounter(writer, HeaderVersion);
            recordWriter.Chu1678Ysj((EncodableItem)Footer, context);
            WriteCounter(writer, FooterVersion);
            // Entries is read and cast only when the callback runs, so the array assigned at that
            // point is the one written; a non-array throws then.
            AddCallback(recordWriter, new Action(() =>
            {
                LayoutItem[] items = (LayoutItem[])Entries;
                // An empty array writes no entries.
                for (int index = 0; index < items.Length; index++)
                {
                    ReferenceWriter.OmILETKBTU(writer, items[index], context);
                }
            }));
            CommitWrite(recordWriter);
        }

        internal static void WriteCounter(BinaryWriter writer, uint value)
        {
            writer.Write(value);
        }

        internal static void AddCallback(RecordWriter recordWriter, Action callback)
        {
            recordWriter.urK1VverUK(callback);
        }

        internal static void CommitWrite(RecordWriter recordWriter)
        {
            recordWriter.wBk1xsnVpK();
        }
    }
}
