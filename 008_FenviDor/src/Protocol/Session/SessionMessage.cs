using System;
using System.IO;
using HFXhaquA6F1EuHsvRrr;
using IICyyZ7QRjxWVoftSo8;
using Ke9L3b7qNrSdrLeYZPd;
using Mg3voJuKR3rYP74Ss0Y;
using nhvQ81us2p5fd9A7fjj;

namespace Protocol.Session
{
    internal class SessionMessage : MessageBase
    {
        public UInt32 Version;
        public object Key;
        public object Token;
        public object Attributes;
        public object Extra;
        public UInt32 Sequence;
        public UInt32 Checksum;

        /// <summary>
        /// Field order is the wire layout after the header, so reordering these writes changes the
        /// format: Version, Key, Token, Attributes, Extra, Sequence, Checksum.
        /// </summary>
        public override void Serialize(BinaryWriter message, SerializationContext indexes)
        {
            base.Serialize(message, indexes);
            // The block opened here stays open for every field and is closed by FinishWrite only
            // after Checksum is written.
            var stream = new BlockWriter(message, I34cDnB9Dl());

            WriteUInt32(message, Version);
            // Key and Token must hold FieldKind values, or these casts throw before anything after
            // Version is written.
            stream.KmpcdVBWyn((FieldKind)Key, indexes);
            stream.KmpcdVBWyn((FieldKind)Token, indexes);
            WriteObject(message, Attributes, indexes);
            WriteObject(message, Extra, indexes);
            WriteUInt32(message, Sequence);
            WriteUInt32(message, Checksum);
            FinishWrite(stream);
        }

        internal static void WriteUInt32(object writer, uint value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        internal static void WriteObject(object writer, object value, object indexes)
        {
            ValueWriter.CpudehRtCo(writer, value, indexes);
        }

        internal static void FinishWrite(object o)
        {
            ((BlockWriter)o).iYUco2eme0();
        }
    }
}
