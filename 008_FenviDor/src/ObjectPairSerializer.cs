/*
 * Writes the base record, then Key as a raw uint straight to the writer, then First and Second as
 * payloads through a ChunkWriter that is finished with ExecuteCommand.
 */
using System.IO;
using PayloadKind;

internal class ObjectPairSerializer : RecordBase
{
    public uint Key;
    public object First;
    public object Second;

    public override void Serialize(BinaryWriter writer, SerializationContext context)
    {
        base.Serialize(writer, context);

        ChunkWriter subWriter = new ChunkWriter(writer, IsBigEndian());
        writer.Write(Key);
        subWriter.Serialize((Payload)First, context);
        subWriter.Serialize((Payload)Second, context);
        subWriter.ExecuteCommand();
    }
}
