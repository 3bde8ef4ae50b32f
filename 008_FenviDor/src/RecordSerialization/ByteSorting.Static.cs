using System;
using System.IO;
using SegmentSerialization;

namespace RecordSerialization
{
	[Serializable]
	internal class BinaryRecordSerializer : SerializableNode
	{
		public uint Marker;

		public uint Parameter1;

		public uint Parameter2;

		public object Characters;

		public object Values;

		public override void WriteData(BinaryWriter writer, StreamSegmentWriter segmentWriter)
		{
			base.WriteData(writer, segmentWriter);
			writer.Write(this.Marker);
			writer.Write(this.Parameter1);
			writer.Write(this.Parameter2);
			if (this.Characters == null)
			{
				// Writes a 4-byte int zero in place of the characters.
				writer.Write(0);
			}
			else
			{
				// Characters carry no length prefix, and their byte count depends on the writer's
				// encoding.
				char[] characters = (char[])this.Characters;
				for (int i = 0; i < characters.Length; i++)
				{
					writer.Write(characters[i]);
				}
			}
			if (this.Values == null)
			{
				// Writes a 4-byte int zero in place of the values. Each non-null value is 4 bytes.
				writer.Write(0);
				return;
			}
			uint[] values = (uint[])this.Values;
			for (int i = 0; i < values.Length; i++)
			{
				writer.Write(values[i]);
			}
		}
	}
}
