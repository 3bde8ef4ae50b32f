/*
 * Reads a clock display struct: a flag word, a time format reached through ReadRelativeData, then
 * a font and an alignment record read in place by ReadBaseData. A root node is set up by the base
 * class. A nested one records its stream position as StartReadPosition, which is the base handed
 * to the relative read.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class ClockDisp : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Numbers the child structs in read order: _time gets 0, _ft 1 and _prm 2.
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId)) //此节点为根节点
            {
                base.GenerateStructNode(reader, node, context, null); //设置类型,大小,名称等
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadUInt32(node, "_flag", "_flag", "//bit0", parentId: parentId);
            reader.ReadRelativeData(this.StartReadPosition, node, context,
                () => new TimeFmt(), "_time", "日期时间格式", "->TimeFmt", "日期时间格式", parentId: parentId, currentId: currentId++);
            reader.ReadBaseData(node, context, () => new TFont(), "_ft", "显示字体", "->TFont", parentId: parentId, currentId: currentId++);
            reader.ReadBaseData(node, context, () => new TxtPrm(), "_prm", "对齐属性", "->TxtPrm", parentId: parentId, currentId: currentId++);
        }
    }
}
