/*
 * Writes a triple record: the base content, then Version, then First as a child node through the
 * object writer, then Second and Third as plain values, then the footer.
 */
using System.IO;

namespace App.Serialization.Triples
{
    internal class TripleRecord : RecordBase
    {
        public uint Version;
        public object First;
        public object Second;
        public object Third;

        public override void WriteContent(BinaryWriter writer, SerializationContext context)
        {
            base.WriteContent(writer, context);
            ObjectWriter additionalInfo = new ObjectWriter(writer, GetWriterOptions());

            writer.Write(Version);
            additionalInfo.Write((ChildNode)First, context);
            // Second and Third skip the object writer and go straight to ValueWriter on the same
            // BinaryWriter, so they are not cast to ChildNode.
            ValueWriter.WriteValue(writer, Second, context);
            ValueWriter.WriteValue(writer, Third, context);
            additionalInfo.WriteFooter();
        }
    }
}
