/*
 * Reads a current-value entry made of a flag, a Var and a display format. It also supplies
 * EvtCurValLibFrm, a LibFrm that builds these entries by uint ID and labels each one from that ID.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 当前值
    /// </summary>
    internal class EvtCurVal : StructBase
    {
        public uint _flag;//标记
        public Var _dat;//当前值变量
        public DataFmt _fmt;//显示模式


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_dat", "当前值变量", "->Var", "当前值变量");
            // Unlike the Var just before it, the format is read with ReadBaseData, which is not
            // given StartReadPosition.
            reader.ReadBaseData(node, context, () => new DataFmt(), "_fmt", "数值格式", "->DataFmt");
        }
    }

    internal class EvtCurValLibFrm : LibFrm<EvtCurVal>
    {
        protected override string GetTypeName()
        {
            return "->EvtCurVal";
        }

        /// <summary>
        /// The id plays no part in building the object, so every entry starts as a plain EvtCurVal.
        /// </summary>
        protected override EvtCurVal CreateObject(uint id)
        {
            return new EvtCurVal();
        }

        /// <summary>
        /// The label is the fixed prefix plus the decimal ID, so id 12 yields "监视地址_12".
        /// </summary>
        protected override string GetDescription(uint id)
        {
            return "监视地址_" + id.ToString();
        }
    }
}
