using System.IO;
namespace DeleteSupport
{
   /// <summary>
   /// Record that writes the common base data and then one trailing count, so readers must consume
   /// the base fields first.
   /// </summary>
   internal class ExtendedRecord : RecordBase
   {
      public uint TrailingCount;
      public override void Serialize(BinaryWriter writer, SerializationContext context)
      { 
         base.Serialize(writer, context);
         // Written after the base data; BinaryWriter emits it as four little-endian bytes.
         WriteUInt32(writer, TrailingCount);
      }
      internal static void WriteUInt32(
        object writer,
        uint value)
      {
         ((BinaryWriter)writer).Write(value);
      }
   }
}
