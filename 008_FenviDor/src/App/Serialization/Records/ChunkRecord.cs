using System.IO;
using zcBYrujOQjBgLJuqIwo;
using BbD1SQjKbwGqXQxbaqC;
using euxGbxjSDe0nqWD6M2s;
using PayloadKind;


namespace App.Serialization.Records
{
  class ChunkRecord : RecordBase
  {
    public uint Checksum;

    public ushort Width;

    public ushort Height;

    public ushort Stride;

    public ushort Channels;

    public object LeadingBlock;

    public object TrailingBlock;

    public override void WriteTo(BinaryWriter writer, SerializationContext context)
    {
      base.WriteTo(writer, context);
      // Everything from the chunk writer's creation to the FinishChunk call belongs to one chunk,
      // so these writes must stay between those two calls and after the base fields.
      ChunkWriter chunk = new ChunkWriter(writer, NEEEdlW6La());
      // The fixed header is 12 bytes: one 4-byte checksum and four 2-byte values, little-endian as
      // BinaryWriter always writes them.
      WriteUInt32(writer, Checksum);
      WriteUInt16(writer, Width);
      WriteUInt16(writer, Height);
      WriteUInt16(writer, Stride);
      WriteUInt16(writer, Channels);
      // Both blocks must hold a Payload or be null, since any other type throws
      // InvalidCastException here. Leading goes before trailing, and that order is part of the
      // layout.
      chunk.MisEGFg5D8((Payload)LeadingBlock, context);
      chunk.MisEGFg5D8((Payload)TrailingBlock, context);
      // Closes the chunk opened above, so it must follow the last write that belongs inside it.
      FinishChunk(chunk);
    }

    internal static void WriteUInt32(object writer, uint value)
    {
      ((BinaryWriter)writer).Write(value);
    }

    internal static void WriteUInt16(object writer, ushort value)
    {
      ((BinaryWriter)writer).Write(value);
    }

    internal static void FinishChunk(object chunk)
    {
      ((ChunkWriter)chunk).vFjEcwcIgh();
    }
  }
}
