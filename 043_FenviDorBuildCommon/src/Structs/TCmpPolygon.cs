/*
 * Reads a polygon record: a relative TCloseGraph, then a 32-bit point count, then that many inline
 * Point structs, each added to the node as _pts[i].
 */
namespace FenviDor.Build.Common.Structs
{
    using System.Collections.Generic;
    using System.IO;

    public partial class TCmpPolygon : StructBase
    {        


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int codeExtCompStructRed = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new TCloseGraph(), "_graph", "_graph", "->TCloseGraph", null, null, parentId, codeExtCompStructRed++);

            var uintPoints = reader.ReadUInt32(node, "_n", "_n", null, null, parentId, true, false);

            // The count is taken straight from the stream, so zero reads no points. With _n = 3,
            // _pts[0] to _pts[2] are read with indices 1 to 3, after _graph's 0.
            for (int i = 0; i < uintPoints.Value; i++)
            {
                reader.ReadBaseData(node, context, () => new Point(), string.Format("_pts[{0}]", i), string.Format("_pts[{0}]", i), "->Point[]", null, null, parentId, codeExtCompStructRed++);
            }            
        }
    }
}
