namespace GridRecords
{
	partial class GridRecord : GraphicLayoutInfo
	{
		private uint key;

		private int size;

		private int[,] grid;

		public uint Key
		{
			get { return key; }
			set { key = value; }
		}

		public int Size
		{
			get { return size; }
			set { size = value; }
		}

		public int[,] Grid
		{
			get { return grid; }
			set { grid = value; }
		}

		public override void Serialize(System.IO.BinaryWriter writer, SegmentWriteContext context)
		{
			base.Serialize(writer, context);
			ChildWriter childWriter = new ChildWriter(writer, EMvGFOxpwY());
			WriteUInt(writer, Key);
			WriteInt(writer, Size);
			// Size sets the row count, not Grid's length; Size 3 writes 3 rows of 2 ints, 24 bytes
			// after Key and Size.
			for (int row = 0; row < Size; row++)
			{
				// Each row holds only columns 0 and 1, one coordinate pair.
				for (int column = 0; column < 2; column++)
				{
					WriteInt(writer, Oe5I4F17TWfqunmx9R2E(Grid, row, column));
				}
			}
			// Closes the scope opened before Key.
			CloseScope(childWriter);
		}

		internal static void WriteUInt(System.IO.BinaryWriter writer, uint value)
		{
			writer.Write(value);
		}

		internal static void WriteInt(System.IO.BinaryWriter writer, int value)
		{
			writer.Write(value);
		}

		internal static void CloseScope(ChildWriter childWriter)
		{
			childWriter.pRlGMMOkLG();
		}
	}
}
