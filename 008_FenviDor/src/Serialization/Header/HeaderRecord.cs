using F85Pu5fCg0GuBiqdj7i;
using I6WGfXKZiv8b7X1Wssi;
using J4DgY2fLiN6U8J6ipA8;
using System;
using System.IO;
using System.Text;

namespace Serialization.Header
{
    /// <summary>
    /// Writes the header record after the base fields: version, a Format tag padded to exactly
    /// eight ASCII bytes, then size and checksum.
    /// </summary>
    internal class HeaderRecord : RecordBase
    {
        public uint MajorVersion;
        private string format;
        /// <summary>
        /// Rejects any value whose ASCII encoding exceeds eight bytes, so the fixed eight-byte
        /// field never truncates the tag.
        /// </summary>
        public string Format { get => format; set { if (Encoding.ASCII.GetBytes(value).Length > 8) { throw new ArgumentException("Format不能大于" + 8); } format = value; } }
        public uint HeaderSize;
        public uint Checksum;

        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            base.Serialize(writer, context);
            writer.Write(MajorVersion);
            ValueWriter.WriteFixedString(writer, format, 8, Encoding.ASCII);
            writer.Write(HeaderSize);
            writer.Write(Checksum);
        }
    }

}
