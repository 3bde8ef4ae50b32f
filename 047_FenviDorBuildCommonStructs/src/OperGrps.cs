/*
 * Represents an operation group: after the base reading, it follows one relative reference to an
 * OperOffsTab, which yields the individual Oper entries.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    internal class OperGrps : StructBase
    {
        public OperOffsTab _ops;
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperOffsTab(), "_ops", "_ops", "->OperOffsTab");
        }
    }
}
