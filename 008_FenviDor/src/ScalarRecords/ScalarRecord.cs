namespace ScalarRecords
{
	/// <summary>
	/// Writes the base fields, then Checksum, Length and Value with no child scope; this field
	/// order is the record layout.
	/// </summary>
	class ScalarRecord : GraphicLayoutInfo
	{
		public uint Checksum;

		public int Length;

		public uint Value;

		public override void Serialize(System.IO.BinaryWriter writer, SegmentWriteContext context)
		{
			base.Serialize(writer, context);
			WriteUInt(writer, Checksum);
			WriteInt(writer, Length);
			WriteUInt(writer, Value);
		}

		internal static void WriteUInt(System.IO.BinaryWriter writer, uint value)
		{
			writer.Write(value);
		}

		internal static void WriteInt(System.IO.BinaryWriter writer, int value)
		{
			writer.Write(value);
		}
	}
}
