/*
 * Reads an AdvancedVar record: a flag word followed by two relative references to Var records, the
 * constant value and then the variable, taken from the stream in that order.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class AdvancedVar : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var count = 0;
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);
            else
                StartReadPosition = reader.BaseStream.Position;

            reader.ReadUInt32(node, "_flag", "", "", parentId: parentId);
            // count++ gives the constant child id 0 and the variable id 1; the ReadUInt32 call
            // takes no id, so the flag does not use one.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_constValue", "静态常量值(0表示不使用)", "->Var", "静态常量值(0表示不使用)", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_var", "动态变量", "->Var", "动态变量", parentId: parentId, currentId: count++);
        }
    }
}
