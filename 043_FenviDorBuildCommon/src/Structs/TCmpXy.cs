/*
 * Decodes an XY chart component record: a nested TCmpChart base block, two inline 32-bit values,
 * then trigger, sample-count and clear-control structures. Channel address and channel info tables
 * follow, then X and Y axis scale data, each located relative to StartReadPosition. Child ids run
 * from 0 for the chart base to 7 for the Y-axis scale.
 */
using System;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpXy : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;//此时起始值为当前字段起始偏移位置
            }

            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new TCmpChart(), "_lst", "曲线基础数据", "->TCmpChart", "曲线基础数据", null, parentId, currentId++);
            // _xyFlg is stored raw, with no explanation text, even for a root record.
            reader.ReadUInt32(node, "_xyFlg", "_xyFlg", "_xyFlg", null, parentId);
            // The unit is hundreds of milliseconds, so a stored 5 means a 500 ms sampling
            // interval.
            reader.ReadUInt32(node, "_time", "_time", "采样时间间隔(单位百毫秒)", null, parentId);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件", "->CondTrig", "触发条件", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_nSmps", "采样点数", "->Var", "采样点数", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_clear", "清除控制", "->Var", "清除控制", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new ChartChnRegOffsTab(), "_chReg", "通道地址", "->ChartChnRegOffsTab", "通道地址", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new ChartChnPrmOffsTab(), "_chInf", "通道信息", "->ChartChnPrmOffsTab", "通道信息", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new DataScaleInf(), "_sclDatas[0]", "[0]-X轴刻度", "->DataScaleInf", "[0]-X轴刻度", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new DataScaleInf(), "_sclDatas[1]", "[1]-Y轴刻度", "->DataScaleInf", "[1]-Y轴刻度", null, parentId, currentId++);
        }
    }
}
