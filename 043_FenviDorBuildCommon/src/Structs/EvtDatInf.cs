/*
 * Reads event data info: a flag and one relative reference, with currentId 0, to an
 * EvtDatItmOffsTab holding EvtDatItm entries. EvtDatInfOffsTab lets an offset table name its type
 * and create EvtDatInf entries.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class EvtDatInf: StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadUInt32(node, "_flag", "", parentId: parentId);
            // Per its description, this table can hold several value entries for one event.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new EvtDatItmOffsTab(), "_dats", "_dats", "->EvtDatItmOffsTab", "//数值信息(可插入多条数值)", parentId: parentId, currentId: 0);
        }
    }

    public partial class EvtDatInfOffsTab : ObjectOffsetTab<EvtDatInf>
    {
        protected override string GetTypeName()
        {
            return "->EvtDatInf";
        }
        protected override EvtDatInf CreateObject()
        {
            return new EvtDatInf();
        }
    }
}
