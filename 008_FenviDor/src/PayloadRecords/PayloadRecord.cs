namespace PayloadRecords
{
	class PayloadRecord : GraphicLayoutInfo
	{
		public uint Id;

		public object Payload;

		public override void Serialize(System.IO.BinaryWriter writer, SegmentWriteContext context)
		{
			base.Serialize(writer, context);
			// The scope opens before Id, so Id and the payload both sit inside it.
			ChildWriter childWriter = new ChildWriter(writer, EMvGFOxpwY());
			WriteUInt(writer, Id);
			// Payload must hold a ChildNode, or the cast throws.
			childWriter.uDTG5QUk9e((ChildNode)Payload, context);
			CloseScope(childWriter);
		}

		internal static void WriteUInt(System.IO.BinaryWriter writer, uint value)
		{
			writer.Write(value);
		}

		internal static void CloseScope(ChildWriter childWriter)
		{
			childWriter.pRlGMMOkLG();
		}
	}
}
