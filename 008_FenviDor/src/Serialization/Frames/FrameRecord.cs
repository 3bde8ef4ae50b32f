using System;
using System.IO;
using Serialization.Contexts;
using Serialization.Records;
using Serialization.References;

namespace Serialization.Frames
{
    internal class FrameRecord : RecordBase
    {
        public uint Checksum;
        public int Priority;
        public int Flags;
        public int Tag;
        public object Payload;
        public object Header;
        public object Footer;
        public object Trailer;

        /// <summary>
        /// Field order here is the stream layout: base data, then checksum, priority, flags and
        /// tag, then the four linked objects. A reader must consume them in the same order.
        /// </summary>
        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            base.Serialize(writer, context);
            writer.Write(Checksum);
            writer.Write(Priority);
            writer.Write(Flags);
            writer.Write(Tag);
            // Linked objects go through ReferenceWriter with the context rather than being written
            // inline.
            ReferenceWriter.Write(writer, Payload, context);
            ReferenceWriter.Write(writer, Header, context);
            ReferenceWriter.Write(writer, Footer, context);
            ReferenceWriter.Write(writer, Trailer, context);
        }
    }
}
