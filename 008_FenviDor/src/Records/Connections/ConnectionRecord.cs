/*
 * Writes a connection record after the base record's data. A ChunkWriter is opened on the same
 * writer, and the fields are written in a fixed order: primary id, primary payload through the
 * chunk writer, secondary id, then two extra payloads through SerializationHelper. The chunk
 * writer is finished last.
 */
using System.IO;

namespace Records.Connections
{
    internal class ConnectionRecord : RecordBase
    {
        public uint PrimaryId;
        public object PrimaryPayload;
        public uint SecondaryId;
        public object ExtraPayloadOne;
        public object ExtraPayloadTwo;

        #line hidden
		
[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override void Write3(
    BinaryWriter writer
    ,
    SerializationContext context)
{
    base.Write3(writer, context);
    // Opened before any field is written, so every write below happens between its construction
    // and Finish.
    ChunkWriter chunkWriter = new ChunkWriter(writer,
        GetChunkKind());

    WriteId(writer, PrimaryId);
    // Only the primary payload goes through the chunk writer. It is cast to Payload, so any other
    // type throws.
    chunkWriter.Write((Payload)PrimaryPayload, context);
    WriteId(writer, SecondaryId);
    // Both extra payloads are written straight to the underlying writer with the same context,
    // first ExtraPayloadOne, then ExtraPayloadTwo.
    WritePayload(writer, ExtraPayloadOne, context);
    WritePayload(writer, ExtraPayloadTwo, context);

    // Called after the last field. A throw in any earlier write skips it.
    FinishWriter(chunkWriter);
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void WriteId(
    object writer
    ,
    uint value)
{
    ((BinaryWriter)writer).Write(value);
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void WritePayload(
    object writer
    ,
    object payload
    ,
    object context)
{
    SerializationHelper.WriteObject(writer, payload, context);
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void FinishWriter(
    object chunkWriter)
{
    ((ChunkWriter)chunkWriter).Finish();
}

        #line default
    }
}
