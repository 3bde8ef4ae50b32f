/*
 * Reads an AdvancedString record into a struct node in stream order: a flag word, a static string
 * number, then a relative reference to a TVarStr.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class AdvancedString : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var count = 0;
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);
            else
                StartReadPosition = reader.BaseStream.Position;

            reader.ReadUInt32(node, "_flag", "", "", parentId: parentId);
            reader.ReadUInt32(node, "_strNo", "静态字符串(0表示不使用)", "静态字符串(0表示不使用)", parentId: parentId);
            // The offset is resolved against StartReadPosition, so that position must already
            // point at the start of this record.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new TVarStr(), "_strVar", "动态字符串", "->TVarStr", "动态字符串", parentId: parentId, currentId: count++);
        }
    }
}
