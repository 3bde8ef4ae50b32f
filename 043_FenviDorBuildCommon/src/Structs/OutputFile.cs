/*
 * Reads an OutputFile record: a flag word, then three relative references to Var records for the
 * root location, the subdirectory and the file name, read in that fixed order.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class OutputFile : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var count = 0;
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);
            else
                StartReadPosition = reader.BaseStream.Position;

            reader.ReadUInt32(node, "_flag", "_flag", "//bit0", parentId: parentId);
            // Child ids come from count, so _root, _subDir and _fileName get 0, 1 and 2;
            // reordering these calls changes both the bytes read and the ids.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_root", "根路径0-HMI,1-SD卡,2-U盘1", "->Var", "根路径0-HMI,1-SD卡,2-U盘1", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_subDir", "子目录名(0表示不使用)", "->Var", "子目录名(0表示不使用)", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_fileName", "文件名(0表示不使用)", "->Var", "文件名(0表示不使用)", parentId: parentId, currentId: count++);
        }
    }
}
