using System;
using System.IO;
using System.Text;
using HFXhaquA6F1EuHsvRrr;
using IICyyZ7QRjxWVoftSo8;
using nhvQ81us2p5fd9A7fjj;

namespace Protocol.Text
{
    internal class TextMessage : MessageBase
    {
        public UInt32 Flags;
        private string _Format;
        public UInt32 Length;
        public UInt32 Checksum;

        /// <summary>
        /// Assignment is checked; Serialize reads the backing field directly and writes it into a
        /// fixed eight-byte slot.
        /// </summary>
        public string Format
        {
            get { return _Format; }
            set
            {
                // The limit counts encoded ASCII bytes; characters outside ASCII become one byte
                // each, so "ABCDEFGH" passes and "ABCDEFGHI" throws. A null value throws from
                // GetBytes.
                if (Encoding.ASCII.GetBytes(value).Length > 8)
                {
                    throw new ArgumentException("Format不能大于" + 8);
                }
                this._Format = value;
            }
        }

        /// <summary>
        /// After the header: Flags 4, Format 8, Length 4, Checksum 4 bytes, so 20 bytes in all.
        /// </summary>
        public override void Serialize(BinaryWriter message, SerializationContext indexes)
        {
            base.Serialize(message, indexes);
            WriteUInt32(message, Flags);
            WriteFixedBytes(message, _Format, 8, GetAsciiEncoding());
            WriteUInt32(message, Length);
            WriteUInt32(message, Checksum);
        }
        
        internal static object GetAsciiEncoding()
        {
            return Encoding.ASCII;
        }

        internal static void WriteFixedBytes(object writer, object value, int count, object encoding)
        {
            ValueWriter.Pt1dTSNg3B(writer, value, count, encoding);
        }

        internal static void WriteUInt32(object writer, uint value)
        {
            ((BinaryWriter)writer).Write(value);
        }
    }
}
