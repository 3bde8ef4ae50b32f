/*
 * Parses the event segment. It reads an offset table of EvtLog records, extended storage, a print
 * format word, and registers for the current count, cumulative count, clearing and alarm status.
 * After those come print properties, a per-group count table and the per-event total count, time
 * and clear registers. Every child except _exFmt is found by an offset from the record start, and
 * seq numbers them 0 to 10 in read order.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class EvtSeg : StructBase
    {












        #region impl IStructBase
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int seq = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            // _evts is seq 0; every record listed in this table is parsed through EvtLogOffsTab.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtLogOffsTab(), "_evts", "_evts", "->EvtLogOffsTab", "//111108:调整使扩展方便。", null, parentId, seq++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new TExStore(), "_store", "扩展存储", "->TExStore", "扩展存储", null, parentId, seq++);

            // The print format is a plain word read in place, so the seq count runs from _store
            // (1) directly to _nowItms (2).
            reader.ReadUInt32(node, "_exFmt", "打印格式", null, null, parentId);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_nowItms", "当前事件数", "->Var", "当前事件数//120111", null, parentId, seq++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_totalItms", "累计事件数", "->Var", "累计事件数//120111", null, parentId, seq++);

            // This Var is the register that clears the cumulative event count read just before it.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_clear", "清除累计事件数", "->Var", "清除累计事件数//120111", null, parentId, seq++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_nowStatus", "当前报警状态", "->Var", "当前报警状态", null, parentId, seq++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtPrtPrm(), "_prt", "事件打印属性", "->EvtPrtPrm", "事件打印属性", null, parentId, seq++);

            // The per-group statistics table is seq 7.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtCntOffsTab(), "_groupCount", "_groupCount", "->EvtCntOffsTab", "//160505:分组统计。", null, parentId, seq++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_totalCount", "单个事件累计次数", "->Var", "单个事件累计次数//180726", null, parentId, seq++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_totalTime", "单个事件累计时间", "->Var", "单个事件累计时间//180726", null, parentId, seq++);

            // _clearTotal is the last entry, at seq 10. It clears the per-event total registers
            // read in the two lines above.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_clearTotal", "清除单个事件累计寄存器", "->Var", "清除单个事件累计寄存器//180726", null, parentId, seq++);
        }
        #endregion
    }
}
