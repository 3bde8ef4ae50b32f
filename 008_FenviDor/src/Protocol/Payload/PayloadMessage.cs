using System;
using System.IO;
using HFXhaquA6F1EuHsvRrr;
using IICyyZ7QRjxWVoftSo8;
using nhvQ81us2p5fd9A7fjj;

namespace Protocol.Payload
{
    internal class PayloadMessage : MessageBase
    {
        public UInt32 Flags;
        public UInt32 Count;
        public object Body;

        /// <summary>
        /// Count is written as a separate field before Body; nothing here checks it against Body.
        /// </summary>
        public override void Serialize(BinaryWriter message, SerializationContext indexes)
        {
            base.Serialize(message, indexes);
            WriteUInt32(message, Flags);
            WriteUInt32(message, Count);
            // Body goes last with no surrounding block, so any data that follows comes straight
            // after it.
            WriteObject(message, Body, indexes);
        }

        internal static void WriteUInt32(object writer, uint value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        internal static void WriteObject(object writer, object value, object indexes)
        {
            ValueWriter.CpudehRtCo(writer, value, indexes);
        }
    }
}
