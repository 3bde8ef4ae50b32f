/*
 * Maps an ellipse component as a single closed-graph entry, read through ReadRelativeData after
 * the base step.
 */
namespace FenviDor.Build.Common.Structs
{
    class TCmpEllipse : StructBase
    {
        public TCloseGraph _graph;

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCloseGraph(), "_graph", "_graph", "->TCloseGraph");
        }
    }
}
