/*
 * Reads one value item of an event: a flag, the offset in the event text where the value is
 * placed, and the id into the current-value list. EvtDatItmOffsTab is the table that EvtDatInf
 * reaches through _dats.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class EvtDatItm : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // No StartReadPosition is set for nested reads, because all three fields are read in
            // place.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }

            reader.ReadUInt32(node, "_flag", "", parentId: parentId);
            reader.ReadInt32(node, "_offs", "在事件内容的偏移量(若事件内容字符数为x，则offs的范围是[0,x])", parentId: parentId);
            reader.ReadUInt32(node, "_id", "当前值列表(即EvtSeg::_libCurVal字段)的ID号", parentId: parentId);
        }
    }

    public partial class EvtDatItmOffsTab : ObjectOffsetTab<EvtDatItm>
    {
        protected override string GetTypeName()
        {
            return "->EvtDatItm";
        }

        protected override EvtDatItm CreateObject()
        {
            return new EvtDatItm();
        }
    }
}
