/*
 * Reads a numeric-alarm description made of a flag and a nested table of EvtDatItm entries, which
 * ties this type to EvtDatItmOffsTab. EvtDatInfOffsTab in turn lets ObjectOffsetTab create
 * EvtDatInf objects labelled "->EvtDatInf".
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 数值型报警描述
    /// </summary>
    internal class EvtDatInf : StructBase
    {
        public uint _flag;//特征标志
        public EvtDatItmOffsTab _dats;//数值信息(可插入多条数值)


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "");
            // The factory returns an EvtDatItmOffsTab, so the items under _dats are built by that
            // table's CreateObject.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtDatItmOffsTab(), "_dats", "_dats", "->EvtDatItmOffsTab", "//数值信息(可插入多条数值)");
        }
    }

    internal class EvtDatInfOffsTab : ObjectOffsetTab<EvtDatInf>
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
