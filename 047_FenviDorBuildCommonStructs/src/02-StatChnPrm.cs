/*
 * Reads channel statistics: a flag and a channel number as plain integers, then three Var entries
 * for minimum, maximum and average. Each Var goes through ReadRelativeData with StartReadPosition
 * and a Var factory. StatChnPrmOffsTab lets ObjectOffsetTab build StatChnPrm objects labelled
 * "->StatChnPrm".
 */
using FenviDor.Build.Common.Interfaces;
using System.IO;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 统计参数
    /// </summary>
    internal class StatChnPrm : StructBase
    {
        public uint _flag;
        public uint _iCh;
        public Var _min;
        public Var _max;
        public Var _avg;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag", "");
            reader.ReadUInt32(node, "_iCh", "_iCh", "//通道号");
            // The three Var reads run min, max, avg against one reader, so swapping them would put
            // each value under the wrong label in node.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_min", "统计最小值", "->Var", "统计最小值");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_max", "统计最大值", "->Var", "统计最大值");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_avg", "统计平均值", "->Var", "统计平均值");
        }
    }

    internal class StatChnPrmOffsTab : ObjectOffsetTab<StatChnPrm>
    {
        protected override string GetTypeName()
        {
            return "->StatChnPrm";
        }

        protected override StatChnPrm CreateObject()
        {
            return new StatChnPrm();
        }
    }
}
