/*
 * Reads an arc: after the base fields, two unsigned 16-bit angles, _ang1 then _ang2, are added to
 * the node in stream order.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    internal class Arc : StructBase
    {
        public ushort _ang1;
        public ushort _ang2;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            reader.ReadUInt16(node, "_ang1", "_ang1");
            reader.ReadUInt16(node, "_ang2", "_ang2");
        }
    }
}
