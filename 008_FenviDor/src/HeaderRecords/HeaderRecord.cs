namespace HeaderRecords
{
	class HeaderRecord : GraphicLayoutInfo
	{
		public uint Version;

		public ushort Width;

		public ushort Height;

		public object Prefix;

		public object Suffix;

		public object ItemA;

		public object ItemB;

		public object ItemC;

		public object ItemD;

		public override void Serialize(System.IO.BinaryWriter writer, SegmentWriteContext context)
		{
			base.Serialize(writer, context);
			// Width and Height are ushort, so each takes 2 bytes; Version takes 4.
			ChildWriter childWriter = new ChildWriter(writer, EMvGFOxpwY());
			WriteUInt(writer, Version);
			WriteUShort(writer, Width);
			WriteUShort(writer, Height);
			// Prefix and Suffix go through NodeWriteHelper, while the four items go through the
			// child writer.
			WriteObject(writer, Prefix, context);
			WriteObject(writer, Suffix, context);
			// ItemA to ItemD must each hold a ChildNode, or the cast throws, and they are written
			// in this fixed order.
			childWriter.uDTG5QUk9e((ChildNode)ItemA, context);
			childWriter.uDTG5QUk9e((ChildNode)ItemB, context);
			childWriter.uDTG5QUk9e((ChildNode)ItemC, context);
			childWriter.uDTG5QUk9e((ChildNode)ItemD, context);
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

		internal static void WriteObject(System.IO.BinaryWriter writer, object value, SegmentWriteContext context)
		{
			NodeWriteHelper.D02GJkfZgq(writer, value, context);
		}

		internal static void CloseScope(ChildWriter childWriter)
		{
			childWriter.pRlGMMOkLG();
		}
	}
}
