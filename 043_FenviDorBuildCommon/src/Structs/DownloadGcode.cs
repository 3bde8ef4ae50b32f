/*
 * Reads a DownloadGcode record: a flag word, then relative references to an AdvancedString path
 * and two Var records for the target register and the download trigger. Nested reads take their
 * offsets from the start of this record.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class DownloadGcode : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var count = 0;
            // At top level the base method does the setup; when nested inside a parent, the
            // current stream position becomes the base for every relative offset below.
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);
            else
                StartReadPosition = reader.BaseStream.Position;

            reader.ReadUInt32(node, "_flag", "", "", parentId: parentId);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new AdvancedString(), "_plcDir", "plc路径", "->AdvancedString", "plc路径", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_objReg", "下载对象寄存器(上位机与PLC驱动内部约定)", "->Var", "下载对象寄存器(上位机与PLC驱动内部约定)", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_trig", "触发下载(ON执行下载，结束自动置OFF)", "->Var", "触发下载(ON执行下载，结束自动置OFF)", parentId: parentId, currentId: count++);
        }
    }
}
