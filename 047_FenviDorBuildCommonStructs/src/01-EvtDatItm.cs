/*
 * Describes one numeric-alarm item as three fixed fields read in sequence. EvtDatItmOffsTab lets
 * ObjectOffsetTab create EvtDatItm instances under the type label "->EvtDatItm", and EvtDatInf in
 * this document reads such a table into its _dats field.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 数值型报警描述
    /// </summary>
    internal class EvtDatItm : StructBase
    {
        public uint _flag;//特征标志
        public int _offs;//在事件内容的偏移量(若事件内容字符数为x，则offs的范围是[0,x])
        public uint _id;//当前值列表(即EvtSeg::_libCurVal字段)的ID号


        /// <summary>
        /// The base call runs first, then _flag, _offs and _id are read in that order, so the order
        /// must match the stored layout. Each value is recorded in node and is not copied into
        /// these fields.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "");
            reader.ReadInt32(node, "_offs", "在事件内容的偏移量(若事件内容字符数为x，则offs的范围是[0,x])");
            reader.ReadUInt32(node, "_id", "当前值列表(即EvtSeg::_libCurVal字段)的ID号");
        }
    }

    internal class EvtDatItmOffsTab : ObjectOffsetTab<EvtDatItm>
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
