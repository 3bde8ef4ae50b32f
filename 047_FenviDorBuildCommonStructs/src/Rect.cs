/*
 * Reads a rectangle as four Int16 corner coordinates and adds a derived "区域" text field.
 */
using System;
using System.Windows;

namespace FenviDor.Build.Common.Structs
{
	class Rect : StructBase
    {
		public Int16 _x1;
		public Int16 _y1;
		public Int16 _x2;
		public Int16 _y2;

		public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);

		    var x1 = reader.ReadInt16(node, "_x1", "_x1").Value;
		    var y1 = reader.ReadInt16(node, "_y1", "_y1").Value;
		    var x2 = reader.ReadInt16(node, "_x2", "_x2").Value;
		    var y2 = reader.ReadInt16(node, "_y2", "_y2").Value;

			// Corners are inclusive, so width is x2-x1+1; x1=10 and x2=19 give 10. A negative
			// width or height makes System.Windows.Rect throw.
			node.Fields.Add(new FieldItem<string>("区域", "区域", new System.Windows.Rect(x1, y1, x2-x1+1, y2-y1+1).ToString()));
		}
	}
}
