using System;
using System.IO;
using zcBYrujOQjBgLJuqIwo;
using euxGbxjSDe0nqWD6M2s;



namespace App.Serialization.Primitives
{
  class TripleRecord : RecordBase
  {
    public uint FirstValue;

    public uint SecondValue;

    public uint ThirdValue;

    public override void WriteTo(BinaryWriter writer, SerializationContext context)
    {
      // Unlike the other records, this one writes no base fields, only its three values.
      WriteValues(writer, context);
    }

    void WriteValues(BinaryWriter writer, SerializationContext context)
    {
      // Both arguments are checked before any byte is written, so a null never leaves a partial
      // record behind.
      if (writer == null)
      {
        throw new ArgumentNullException("writer");
      }

      if (context == null)
      {
        throw new ArgumentNullException("context");
      }

      // Writes 12 bytes in total: three 4-byte values in declaration order.
      WriteUInt32(writer, FirstValue);
      WriteUInt32(writer, SecondValue);
      WriteUInt32(writer, ThirdValue);
    }

    internal static void WriteUInt32(object writer, uint value)
    {
      ((BinaryWriter)writer).Write(value);
    }
  }
}
