/*
 * Writes the base record, then LowValue and HighValue as two-byte unsigned values, low first, in
 * BinaryWriter's little-endian byte order.
 */
using System.IO;

namespace ShortSerializers
{
    internal class UShortPairSerializer : RecordBase
    {
        public ushort LowValue;
        public ushort HighValue;

        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            base.Serialize(writer, context);

            writer.Write(LowValue);
            writer.Write(HighValue);
        }
    }
}
