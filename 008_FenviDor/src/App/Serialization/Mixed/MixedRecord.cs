using System.IO;
using zcBYrujOQjBgLJuqIwo;
using euxGbxjSDe0nqWD6M2s;


namespace App.Serialization.Mixed
{
  class MixedRecord : RecordBase
  {
    public uint Identifier;

    public ushort Width;

    public ushort Height;

    public ushort Depth;

    public byte Tag;

    public byte Kind;

    public uint Timestamp;

    public byte Mode;

    public byte Level;

    public ushort Count;

    public object Label;

    public override void WriteTo(BinaryWriter writer, SerializationContext context)
    {
      base.WriteTo(writer, context);
      // The fixed part is 20 bytes: 4+2+2+2+1+1+4+1+1+2. Field order is the wire order.
      WriteUInt32(writer, Identifier);
      WriteUInt16(writer, Width);
      WriteUInt16(writer, Height);
      WriteUInt16(writer, Depth);
      WriteByte(writer, Tag);
      WriteByte(writer, Kind);
      WriteUInt32(writer, Timestamp);
      WriteByte(writer, Mode);
      WriteByte(writer, Level);
      WriteUInt16(writer, Count);
      // BinaryWriter writes the characters in its encoding with no length prefix. The label must
      // be a char array, because any other type throws InvalidCastException and a null array
      // throws ArgumentNullException.
      WriteChars(writer, Label);
    }

    internal static void WriteUInt32(object writer, uint value)
    {
      ((BinaryWriter)writer).Write(value);
    }

    internal static void WriteUInt16(object writer, ushort value)
    {
      ((BinaryWriter)writer).Write(value);
    }

    internal static void WriteByte(object writer, byte value)
    {
      ((BinaryWriter)writer).Write(value);
    }

    internal static void WriteChars(object writer, object value)
    {
      ((BinaryWriter)writer).Write((char[])value);
    }
  }
}
