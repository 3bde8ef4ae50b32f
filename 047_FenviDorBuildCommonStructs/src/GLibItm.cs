/*
 * Reads one gallery item: a flag and a relative link to its state table.
 */
using FenviDor.Build.Common;
using System.IO;
using WindowsFormsApplication1.Structs.Basic;
namespace FenviDor.Build.Common.Structs
{
    class GLibItm:StructBase
    {
        public uint _flag;
        public GStateItmOffsTab _states;
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", nameof(_flag));
            // The node returned for the state table is stored on the shared context, so each
            // GLibItm read replaces the previous value of context.GStateItmNode.
            context.GStateItmNode=reader.ReadRelativeData(StartReadPosition, node, context, () => new GStateItmOffsTab(), "_states", "状态表", "->GStateItmOffsTab", "状态表");
        }
    }
}
