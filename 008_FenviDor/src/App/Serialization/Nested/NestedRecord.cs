using System.IO;
using zcBYrujOQjBgLJuqIwo;
using BbD1SQjKbwGqXQxbaqC;
using euxGbxjSDe0nqWD6M2s;
using Records.AddressValues;
using lRP3pDUBtwPb49cqVPg;



namespace App.Serialization.Nested
{
  class NestedRecord : RecordBase
  {
    uint offset;

    uint length;

    uint padding;

    AddressValueRecord child;

    ChildRecord[] children;

    public uint GetOffset()
    {
      return offset;
    }

    public void SetOffset(uint value)
    {
      offset = value;
    }

    public uint GetLength()
    {
      return length;
    }

    public void SetLength(uint value)
    {
      length = value;
    }

    public uint GetPadding()
    {
      return padding;
    }

    public void SetPadding(uint value)
    {
      padding = value;
    }

    public AddressValueRecord GetChild()
    {
      return child;
    }

    public void SetChild(AddressValueRecord value)
    {
      child = value;
    }

    public ChildRecord[] GetChildren()
    {
      return children;
    }

    /// <summary>
    /// Private, so callers can read the child list but cannot replace it.
    /// </summary>
    void SetChildren(ChildRecord[] value)
    {
      children = value;
    }

    public override void WriteTo(BinaryWriter writer, SerializationContext context)
    {
      base.WriteTo(writer, context);
      ChunkWriter chunk = new ChunkWriter(writer, NEEEdlW6La());
      // After the base fields come a 12-byte header (offset, length, padding), then the single
      // child, then every child entry.
      WriteUInt32(writer, GetOffset());
      WriteUInt32(writer, GetLength());
      WriteUInt32(writer, GetPadding());
      chunk.MisEGFg5D8(GetChild(), context);
      // No count is written here, so the number of entries is only bounded by the chunk. The array
      // must be non-null, since its Length is read.
      ChildRecord[] items = GetChildren();
      for (int i = 0; i < items.Length; i++)
      {
        // Entries are written in array order.
        chunk.MisEGFg5D8(items[i], context);
      }

      FinishChunk(chunk);
    }

    internal static void WriteUInt32(object writer, uint value)
    {
      ((BinaryWriter)writer).Write(value);
    }

    internal static void FinishChunk(object chunk)
    {
      ((ChunkWriter)chunk).vFjEcwcIgh();
    }
  }
}
