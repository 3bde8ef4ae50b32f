/*
 * Writes a pair record as its base content, then Flags, then First and Second as child nodes, then
 * the footer.
 */
using System.IO;

namespace App.Serialization.Pairs
{
    internal class PairRecord : RecordBase
    {
        public uint Flags;
        public object First;
        public object Second;

        public override void WriteContent(BinaryWriter writer, SerializationContext context)
        {
            base.WriteContent(writer, context);
            ObjectWriter info = new ObjectWriter(writer, GetWriterOptions());

            writer.Write(Flags);
            // First and Second are stored as object and cast to ChildNode only here, so a value of
            // another type makes the cast throw during writing.
            info.Write((ChildNode)First, context);
            info.Write((ChildNode)Second, context);
            info.WriteFooter();
        }
    }
}
