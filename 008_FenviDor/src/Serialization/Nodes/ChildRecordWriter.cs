/*
 * Writes a record as the base node data, then the child node through FieldWriter, then RecordId as
 * a uint. The child can be set only through the private SetChild.
 */
using System.IO;
using SegmentSerialization;

namespace Serialization.Nodes {

	internal class ChildRecordWriter : SerializableNode {
		private ChildNode child;
		public uint RecordId;

		public ChildNode GetChild() {
			return child;
		}

		private void SetChild(ChildNode value)
		{
			child = value;
		}

		public override void Serialize(BinaryWriter writer, StreamSegmentWriter segmentWriter)
		{
			base.Serialize(writer, segmentWriter);
			WriteNested(writer, GetChild(), segmentWriter);
			// The id follows the nested child, so a reader gets it only after reading the whole
			// child.
			WriteId(writer, RecordId);
		}

		internal static void WriteNested(object writer, object node, object segmentWriter)
		{
			FieldWriter.IMcNpsRGgk(writer, node, segmentWriter);
		}

		internal static void WriteId(object writer, uint id)
		{
			((BinaryWriter)writer).Write(id);
		}
	}
}
