using System.IO;

namespace LayoutRecords
{
    /// <summary>
    /// Unlike the other records, this one opens no record writer and writes its two values
    /// directly.
    /// </summary>
    internal class LayoutRecord : RecordBase
    {
        private LayoutItem layout;
        public uint Flags;

        public LayoutItem GetLayout()
        {
            return layout;
        }

        public override void lkJmWE9KC4(BinaryWriter writer, SerializationContext context)
        {
            base.lkJmWE9KC4(writer, context);
            // The layout reference goes before the flags, and readers expect that order.
            WriteObjectValue(writer, GetLayout(), context);
            WriteFlags(writer, Flags);
        }

        internal static void WriteObjectValue(object writer, object value, object context)
        {
            ReferenceWriter.OmILETKBTU(writer, value, context);
        }

        internal static void WriteFlags(BinaryWriter writer, uint value)
        {
            writer.Write(value);
        }
    }
}
