/*
 * Reads a size record as two 16-bit values, width then height, after the base class's own step.
 */
using System.ComponentModel;
using System.IO;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class Size : StructBase
    {
        public short _wd;
        public short _ht;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt16(node, "_wd", "_wd");
            reader.ReadUInt16(node, "_ht", "_ht");
        }
    }
}
