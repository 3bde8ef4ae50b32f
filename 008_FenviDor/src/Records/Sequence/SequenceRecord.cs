/*
 * Writes a sequence record after the base data: it opens a ChunkWriter, writes the sequence number
 * as a 4-byte unsigned integer, writes the payload through the chunk writer, then finishes the
 * chunk writer.
 */
using System.IO;

namespace Records.Sequence
{
    internal class SequenceRecord : RecordBase
    {
        public uint Sequence;
        public object Payload;

        #line hidden
		
[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override void Write5(
    BinaryWriter writer
    ,
    SerializationContext context)
{
    base.Write5(writer, context);
    ChunkWriter chunkWriter = new ChunkWriter(writer,
        GetChunkKind());
    // The sequence number is written directly to the underlying writer, after the chunk writer is
    // opened and before the payload.
    WriteSequence(writer, Sequence);

    // Payload is cast to Payload, so a value of another type throws before Finish is reached.
    chunkWriter.Write((Payload)Payload, context);

    FinishWriter(chunkWriter);
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void WriteSequence(
    object writer
    ,
    uint value)
{
    ((BinaryWriter)writer).Write(value);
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
