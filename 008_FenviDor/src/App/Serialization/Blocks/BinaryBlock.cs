/*
 * Serializes a block of raw bytes. After the base content it writes the Revision, then the payload
 * length, then each byte inside a deferred action, and it closes with the writer's footer.
 */
using System.IO;

namespace App.Serialization.Blocks
{
    internal class BinaryBlock : RecordBase
    {
        public uint Revision;
        private byte[] payload;

        public byte[] GetPayload()
        {
            return payload;
        }

        public void SetPayload(byte[] value)
        {
            payload = value;
        }

        public override void WriteContent(BinaryWriter writer, SerializationContext context)
        {
            base.WriteContent(writer, context);
            ObjectWriter additionalInfo = new ObjectWriter(writer, GetWriterOptions());
            writer.Write(Revision);
            // A null payload is written as length 0, and the deferred loop then walks an empty
            // array, so the length prefix always matches the number of bytes written.
            writer.Write(GetPayload()?.Length ?? 0);
            additionalInfo.WriteDeferred(() =>
            {
                foreach (var des in GetPayload() ?? new byte[0])
                {
                    writer.Write(des);
                }
            });
            additionalInfo.WriteFooter();
        }
    }
}
