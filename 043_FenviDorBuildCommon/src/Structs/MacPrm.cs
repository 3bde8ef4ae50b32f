/*
 * Reads one macro-library entry: a flag, the macro UID, a file name read with length FileNameSize
 * and a relative offset to its address list. Nested reads record the entry start so that this
 * offset resolves from it; the child here is read without a currentId.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common.Structs
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class MacPrm : StructBase
    {




        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);
            else
                StartReadPosition = reader.BaseStream.Position;
            
            reader.ReadUInt32(node, "_flag", "_flag", null, null,parentId);
            reader.ReadGuid(node, "_uid", "宏指令UID", null, parentId);
            reader.ReadString(node, FileNameSize, "_name", "宏指令文件名", null, parentId);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new VarLibFrm(), "_regs", "地址列表", "->VarLibFrm", parentId: parentId);
        }
    }
}
