/*
 * Reads a TVarStr record: a flag word whose bits carry text encoding options, then a relative
 * reference to the Var register that holds the string.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class TVarStr :StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var count = 0;
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);
            else
                StartReadPosition = reader.BaseStream.Position;

            reader.ReadUInt32(node, "_flag", "_flag", "bit0(Unicode) //bit1(字节交换)  //bit2(GB字节交换)", parentId: parentId);
            // This single relative read takes child id 0 from count.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_read", "寄存器", "->Var", null, parentId: parentId, currentId: count++);
        }
    }
}
