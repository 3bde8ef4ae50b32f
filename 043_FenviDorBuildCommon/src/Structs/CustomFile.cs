/*
 * Reads a CustomFile record in fixed order: a 32-bit _flag, 64 raw bytes as _format, then relative
 * references to a CondTrig (_trig) and to a Var holding the file name. Unlike most records here,
 * the top-level read sets no description and does not decode the flag.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class CustomFile : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId);

            reader.ReadBytes(node, 64, "_format", "", null, parentId);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件", "->CondTrig", "触发条件", null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_fileName", "变量文件名", "->Var", "变量文件名", null, parentId, currentId++);
        }
    }
}
