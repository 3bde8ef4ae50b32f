namespace VersionRecords
{
	class VersionRecord : GraphicLayoutInfo
	{
		public uint Tag;

		public ushort Major;

		public ushort Minor;

		public ushort Patch;

		public ushort Build;

		public object Body;

		public object Trailer;

		public override void Serialize(System.IO.BinaryWriter writer, SegmentWriteContext context)
		{
			base.Serialize(writer, context);
			// The four ushort parts follow Tag, 4 + 4×2 = 12 bytes before Body.
			ChildWriter childWriter = new ChildWriter(writer, EMvGFOxpwY());
			WriteUInt(writer, Tag);
			WriteUShort(writer, Major);
			WriteUShort(writer, Minor);
			WriteUShort(writer, Patch);
			WriteUShort(writer, Build);
			// Body and Trailer must hold ChildNode values, and Body is written first.
			childWriter.uDTG5QUk9e((ChildNode)Body, context);
			childWriter.uDTG5QUk9e((ChildNode)Trailer, context);
			// Closes the scope opened before Tag.
			CloseScope(childWriter);
		}

		internal static void WriteUInt(System.IO.BinaryWriter writer, uint value)
		{
			writer.Write(value);
		}

		internal static void WriteUShort(System.IO.BinaryWriter writer, ushort value)
		{
			writer.Write(value);
		}

		internal static void CloseScope(ChildWriter childWriter)
		{
			childWriter.pRlGMMOkLG();
		}
	}
}
