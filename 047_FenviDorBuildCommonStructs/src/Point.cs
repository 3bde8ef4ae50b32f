/*
 * Reads a point as two signed 16-bit coordinates, _x then _y, after the base call fills the node.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
	partial class Point : StructBase
    {

		public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			base.GenerateStructNode(reader, node, context);

			reader.ReadInt16(node, "_x", "_x");
			reader.ReadInt16(node, "_y", "_y");
		}
	}
}
