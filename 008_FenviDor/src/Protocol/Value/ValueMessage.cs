using System;
using System.IO;
using HFXhaquA6F1EuHsvRrr;
using Ke9L3b7qNrSdrLeYZPd;
using Mg3voJuKR3rYP74Ss0Y;
using nhvQ81us2p5fd9A7fjj;

namespace Protocol.Value
{
    internal class ValueMessage : MessageBase
    {
        public UInt32 Id;
        public object Value;

        /// <summary>
        /// Id is written before the block field Value, and FinishWrite must follow the last write.
        /// </summary>
        public override void Serialize(BinaryWriter message, SerializationContext indexes)
        {
            base.Serialize(message, indexes);
            var stream = new BlockWriter(message, I34cDnB9Dl());

            WriteUInt32(message, Id);
            // Value must hold a FieldKind, or the cast throws mid-message.
            stream.KmpcdVBWyn((FieldKind)Value, indexes);
            FinishWrite(stream);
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
