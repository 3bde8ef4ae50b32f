using System;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// Two signed 16-bit coordinates, x read before y.
	/// </summary>
	class Point : StructBase
    {
		public Int16 _x;
		public Int16 _y;

		public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);

			reader.ReadInt16(node, "_x", "_x");
			reader.ReadInt16(node, "_y", "_y");
		}
	}
}
