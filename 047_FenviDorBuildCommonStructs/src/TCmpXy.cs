/*
 * Reads an XY chart component into a node. After the base part it reads the relative link to the
 * shared chart data, the _xyFlg word and the sample interval. It then reads relative links for the
 * trigger, sample count, clear control, channel addresses, channel info and the two axis scales.
 * Unlike the timer and trend records, no flag explanation is built here, and the flag is shown
 * only with its name.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    internal class TCmpXy : StructBase
    {
        public TCmpChart
            _lst;

        public uint _xyFlg;
        public uint _time;                      //采样时间间隔(单位百毫秒)
        public CondTrig
            _trig;

        public Var _nSmps;

        public Var
            _clear;

        public ChartChnRegOffsTab
            _chReg;

        public ChartChnPrmOffsTab
            _chInf;

        public DataScaleInf[] _sclDatas;


        public TCmpXy()
        {
            // Two slots: index 0 is the X-axis scale and index 1 the Y-axis scale, matching the
            // _sclDatas[0] and _sclDatas[1] reads.
            _sclDatas = new DataScaleInf[2];
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpChart(), "_lst", "曲线基础数据",
                "->TCmpChart", "曲线基础数据");
            reader.ReadUInt32(node, "_xyFlg",
                "_xyFlg", "_xyFlg");
            reader.ReadUInt32(node, "_time", "_time", "采样时间间隔(单位百毫秒)"); //采样时间间隔(单位百毫秒)
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件",
                "->CondTrig", "触发条件");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_nSmps", "采样点数", "->Var",
                "采样点数");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_clear", "清除控制", "->Var",
                "清除控制");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ChartChnRegOffsTab(), "_chReg", "通道地址",
                "->ChartChnRegOffsTab", "通道地址");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ChartChnPrmOffsTab(), "_chInf", "通道信息",
                "->ChartChnPrmOffsTab", "通道信息");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DataScaleInf(), "_sclDatas[0]",
                "[0]-X轴刻度", "->DataScaleInf", "[0]-X轴刻度");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DataScaleInf(), "_sclDatas[1]",
                "[1]-Y轴刻度", "->DataScaleInf", "[1]-Y轴刻度");
        }
    }
}
