using System.IO;
using Serialization.Lists;
namespace Persistence.Packed
{
   internal partial class PackedRecord : RecordBase
   {
      public uint BaseOffset;
      public ushort ModeFlags;
      public ushort VersionCode;
      public ushort HeaderSize;
      public ushort ChunkCount;
      public object PrimaryValue;
      public object SecondaryValue;
      public object TertiaryValue;
      public uint LengthPrefix;
      public uint RecordSize;
      public uint PayloadLength;
      public byte KindTag;
      public byte SubKindTag;
      public ushort Revision;
      public object Metadata;
      private ListRecord header;
      private MacroInfo body;
      private WZQnYm4LJjPHBhRF2nR.sexcGl4wEjaEOCfV7W5 signature;
      private WZQnYm4LJjPHBhRF2nR.sexcGl4wEjaEOCfV7W5 trailer;
      public ushort Alignment;
      public byte ChecksumTag;
      public byte ExtraTag;
      public uint TableOffset;
      private vaJ6WM51pHc21M0IbQE.xZeZxs5E05SwVu7M249 index;
      private char[] buffer;
      private vkZc6F6R85thRP3NGDF.frvDjl6VqNXuilr8aLu descriptor;
      private vjcl3X6lZlXMNiMLX4H.fZl7Sf6coayUs4CJ3lc extension;
      public uint Checksum;
      public object Comment;
      public uint Crc;
      private rvVZBK6xP7K1lZ5d5ch.UhLb9c6mYlUFqMTbfy7 appendix;
      public object Caption;
      public object Attachment;
      public object Annotation;
      public uint Offset;
      public object Reference;
      public object Source;
      public object Target;
      public object Owner;
      public uint Capacity;
      public byte Flags;
      public object Payload;
      public object Footnote;
      public object Reserved;
      public uint Sequence;
      public object Title;
      public uint Hash;
      public ushort Width;
      public byte Priority;
      public object Description;
      public object Codes;
      private char[] label;
      public uint Salt;
      public ListRecord Header()
      {
         return header;
      }
      public void SetHeader(
        ListRecord value)
      {
         header = value;
      }
      public MacroInfo Body()
      {
         return body;
      }
      public void SetBody(
        MacroInfo value)
      {
         body = value;
      }
      public WZQnYm4LJjPHBhRF2nR.sexcGl4wEjaEOCfV7W5 Signature()
      {
         return signature;
      }
      public void SetSignature(
        WZQnYm4LJjPHBhRF2nR.sexcGl4wEjaEOCfV7W5 value)
      {
         signature = value;
      }
      public WZQnYm4LJjPHBhRF2nR.sexcGl4wEjaEOCfV7W5 Trailer()
      {
         return trailer;
      }
      public void SetTrailer(
        WZQnYm4LJjPHBhRF2nR.sexcGl4wEjaEOCfV7W5 value)
      {
         trailer = value;
      }
      public vaJ6WM51pHc21M0IbQE.xZeZxs5E05SwVu7M249 Index()
      {
         return index;
      }
      public void SetIndex(
        vaJ6WM51pHc21M0IbQE.xZeZxs5E05SwVu7M249 value)
      {
         index = value;
      }
      public char[] Buffer()
      {
         return buffer;
      }
      public void SetBuffer(
        char[] value)
      {
         buffer = value;
      }
      public vkZc6F6R85thRP3NGDF.frvDjl6VqNXuilr8aLu Descriptor()
      {
         return descriptor;
      }
      public void SetDescriptor(
        vkZc6F6R85thRP3NGDF.frvDjl6VqNXuilr8aLu value)
      {
         descriptor = value;
      }
      public vjcl3X6lZlXMNiMLX4H.fZl7Sf6coayUs4CJ3lc Extension()
      {
         return extension;
      }
      public void SetExtension(
        vjcl3X6lZlXMNiMLX4H.fZl7Sf6coayUs4CJ3lc value)
      {
         extension = value;
      }
      public rvVZBK6xP7K1lZ5d5ch.UhLb9c6mYlUFqMTbfy7 Appendix()
      {
         return appendix;
      }
      public void SetAppendix(
        rvVZBK6xP7K1lZ5d5ch.UhLb9c6mYlUFqMTbfy7 value)
      {
         appendix = value;
      }
      public char[] Label()
      {
         return label;
      }
      public void SetLabel(
        char[] value)
      {
         label = value;
      }
      /// <summary>
      /// Writes the whole record as one fixed sequence; a reader must take fields back in exactly
      /// this order, so inserting, dropping or reordering a write breaks every stored record.
      /// </summary>
      public override void Serialize(BinaryWriter writer, SerializationContext context)
      {
         // Base fields come first, before the chunk writer is created.
         base.Serialize(writer, context);
         // Nested items below go through this writer, which stays open until FinishChunk closes it
         // at the end.
         RecordWriter recordWriter = new RecordWriter(writer, ipd1o3OZkA());
         WriteUInt32(writer, BaseOffset);
         WriteUInt16(writer, ModeFlags);
         WriteUInt16(writer, VersionCode);
         WriteUInt16(writer, HeaderSize);
         WriteUInt16(writer, ChunkCount);
         // Each cast throws InvalidCastException if the field holds a non-null object that is not
         // an EncodableItem.
         recordWriter.Chu1678Ysj((EncodableItem)PrimaryValue, context);
         recordWriter.Chu1678Ysj((EncodableItem)SecondaryValue, context);
         recordWriter.Chu1678Ysj((EncodableItem)TertiaryValue, context);
         WriteUInt32(writer, LengthPrefix);
         WriteUInt32(writer, RecordSize);
         WriteUInt32(writer, PayloadLength);
         WriteByte(writer, KindTag);
         WriteByte(writer, SubKindTag);
         WriteUInt16(writer, Revision);
         // Metadata and Payload go through ReferenceWriter rather than the chunk writer.
         WriteObject(writer, Metadata);
         recordWriter.Chu1678Ysj(Header(), context);
         recordWriter.Chu1678Ysj(Body(), context);
         recordWriter.Chu1678Ysj(Signature(), context);
         recordWriter.Chu1678Ysj(Trailer(), context);
         WriteUInt16(writer, Alignment);
         WriteByte(writer, ChecksumTag);
         WriteByte(writer, ExtraTag);
         WriteUInt32(writer, TableOffset);
         recordWriter.Chu1678Ysj(Index(), context);
         // Only the characters are written, with no length in front, so the reader must learn the
         // count some other way; a null array throws before anything further is written.
         WriteChars(writer, Buffer());
         recordWriter.Chu1678Ysj(Descriptor(), context);
         recordWriter.Chu1678Ysj(Extension(), context);
         WriteUInt32(writer, Checksum);
         recordWriter.Chu1678Ysj((EncodableItem)Comment, context);
         WriteUInt32(writer, Crc);
         recordWriter.Chu1678Ysj(Appendix(), context);
         recordWriter.Chu1678Ysj((EncodableItem)Caption, context);
         recordWriter.Chu1678Ysj((EncodableItem)Attachment, context);
         // Annotation is the only field written with a tag and the context through
         // ReferenceWriter.
         WriteWithTag(writer, Annotation, context);
         WriteUInt32(writer, Offset);
         recordWriter.Chu1678Ysj((EncodableItem)Reference, context);
         recordWriter.Chu1678Ysj((EncodableItem)Source, context);
         recordWriter.Chu1678Ysj((EncodableItem)Target, context);
         recordWriter.Chu1678Ysj((EncodableItem)Owner, context);
         WriteObject(writer, Payload);
         recordWriter.Chu1678Ysj((EncodableItem)Footnote, context);
         recordWriter.Chu1678Ysj((EncodableItem)Reserved, context);
         WriteUInt32(writer, Capacity);
         WriteUInt32(writer, Sequence);
         recordWriter.Chu1678Ysj((EncodableItem)Title, context);
         // Flags and Priority are written in the opposite order to their declaration, and Width
         // follows them; keep the written order, not the field order.
         WriteByte(writer, Flags);
         WriteByte(writer, Priority);
         WriteUInt16(writer, Width);
         recordWriter.Chu1678Ysj((EncodableItem)Description, context);
         WriteUInt32(writer, Hash);
         // Codes must hold a ushort array; null throws here and any other type throws
         // InvalidCastException.
         ushort[] codes = (ushort[])Codes;
         // No count is written before the codes, so an empty array adds nothing and a reader
         // cannot find the list end on its own; three codes add six bytes.
         for (int i = 0; i < codes.Length; i++)
         {
            WriteUInt16(writer, codes[i]);
         }
         // Like Buffer, the label is written without a length prefix.
         WriteChars(writer, Label());
         WriteUInt32(writer, Salt);
         // Must stay the last step so every item written through recordWriter is inside the
         // finished chunk.
         FinishChunk(recordWriter);
      }
      internal static void WriteUInt32(
        object writer,
        uint value)
      {
         ((BinaryWriter)writer).Write(value);
      }
      internal static void WriteUInt16(
        object writer,
        ushort value)
      {
         ((BinaryWriter)writer).Write(value);
      }
      internal static void WriteByte(
        object writer,
        byte value)
      {
         ((BinaryWriter)writer).Write(value);
      }
      /// <summary>
      /// Hands the value to ReferenceWriter with no cast, so any object type is passed on
      /// unchanged.
      /// </summary>
      internal static void WriteObject(
        object writer,
        object value)
      {
         ReferenceWriter.yMbL9y6Sw8(writer, value);
      }
      /// <summary>
      /// BinaryWriter encodes the chars with its own encoding, so the byte count can differ from
      /// the char count.
      /// </summary>
      internal static void WriteChars(
        object writer,
        object value)
      {
         ((BinaryWriter)writer).Write((char[])value);
      }
      internal static void WriteWithTag(
        object writer,
        object value,
        object context)
      {
         ReferenceWriter.OmILETKBTU(writer, value, context);
      }
      internal static void FinishChunk(
        object recordWriter)
      {
         ((RecordWriter)recordWriter).wBk1xsnVpK();
      }
   }
}
