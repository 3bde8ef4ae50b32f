/*
 * Writes the base record, then Flags, Size, Offset and Limit as four-byte values, then Header,
 * Body and Footer as nested records.
 */
using System.IO;

namespace ValueSerializers
{
    internal class MixedValueSerializer : RecordBase
    {
        public uint Flags;
        public int Size;
        public int Offset;
        public int Limit;
        public object Header;
        public object Body;
        public object Footer;

        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            base.Serialize(writer, context);

            writer.Write(Flags);
            writer.Write(Size);
            writer.Write(Offset);
            writer.Write(Limit);
            // A reader must read the three nested records in this same order.
            SerializationHelper.WriteNested(writer, Header, context);
            SerializationHelper.WriteNested(writer, Body, context);
            SerializationHelper.WriteNested(writer, Footer, context);
        }
    }
}
