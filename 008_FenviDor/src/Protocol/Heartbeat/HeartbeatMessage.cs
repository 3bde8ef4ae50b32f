using System;
using System.IO;
using HFXhaquA6F1EuHsvRrr;
using Ke9L3b7qNrSdrLeYZPd;
using Mg3voJuKR3rYP74Ss0Y;
using nhvQ81us2p5fd9A7fjj;

namespace Protocol.Heartbeat
{
    internal class HeartbeatMessage : MessageBase
    {
        public UInt16 MajorVersion;
        public UInt16 MinorVersion;
        public UInt32 Timestamp;
        public object Detail;

        /// <summary>
        /// Layout after the header is MajorVersion, MinorVersion (2 bytes each), Timestamp (4
        /// bytes), then Detail inside the open block.
        /// </summary>
        public override void Serialize(BinaryWriter message, SerializationContext indexes)
        {
            base.Serialize(message, indexes);
            var stream = new BlockWriter(message, I34cDnB9Dl());

            WriteUInt16(message, MajorVersion);
            WriteUInt16(message, MinorVersion);
            WriteUInt32(message, Timestamp);
            // Detail must hold a FieldKind, or the cast throws and the block is never finished.
            stream.KmpcdVBWyn((FieldKind)Detail, indexes);
            FinishWrite(stream);
        }

        /// <summary>
        /// Writes two bytes, little-endian, as BinaryWriter does for UInt16.
        /// </summary>
        internal static void WriteUInt16(object writer, ushort value)
        {
            ((BinaryWriter)writer).Write(value);
        }
        
        internal static void WriteUInt32(object writer, uint value)
        {
            ((BinaryWriter)writer).Write(value);
        }
        
        internal static void FinishWrite(object o)
        {
            ((BlockWriter)o).iYUco2eme0();
        }
    }
}
