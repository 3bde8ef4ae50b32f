/*
 * Writes a block after the base node data in this order: a leading uint tag, then the payload
 * through a BinaryObjectWriter, then a trailing uint tag. It then finishes the object writer. A
 * reader must follow the same order.
 */
using System.IO;
using SegmentSerialization;

namespace Serialization.Blocks {

	internal class BlockNodeWriter : SerializableNode {
		public uint Tag;
		public object payload;
		public uint TrailingTag;

		public override void Serialize(BinaryWriter writer, StreamSegmentWriter segmentWriter)
		{
			base.Serialize(writer, segmentWriter);
			BinaryObjectWriter objectWriter = new BinaryObjectWriter(writer, KHSen6wNm2());
			// BinaryWriter writes a uint as 4 little-endian bytes.
			WriteTag(writer, Tag);
			objectWriter.jtYNz3dA6t((ObjectReference)payload, segmentWriter);
			WriteTag(writer, TrailingTag);
			FinishBlock(objectWriter);
		}

		internal static void WriteTag(object writer, uint tag)
		{
			((BinaryWriter)writer).Write(tag);
		}

		internal static void FinishBlock(object objectWriter)
		{
			((BinaryObjectWriter)objectWriter).iUne99itdr();
		}
	}
}
