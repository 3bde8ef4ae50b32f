/*
 * Reads an event segment. It reads a relative offset table of event log entries, an
 * extended-storage block, an inline 32-bit print format and several status and counter Vars. It
 * then reads print settings, a per-group count table and three per-event accumulation Vars. The
 * twelve reads follow the field declaration order, and all but _exFmt are relative reads anchored
 * at StartReadPosition.
 */
using System.IO;
using FenviDor.Build.Common;
using WindowsFormsApplication1.Structs.Basic;
namespace FenviDor.Build.Common.Structs
{
    class EvtSeg : StructBase
    {
        /// <summary>
        /// 事件窗口(20字节)
        /// </summary>
        public EvtLogOffsTab _evts;
        /// <summary>
        /// 扩展存储模式
        /// </summary>
        public TExStore _store;
        /// <summary>
        /// 打印格式
        /// </summary>
        public uint _exFmt;
        /// <summary>
        /// 当前事件数
        /// </summary>
        public Var _nowItms;
        /// <summary>
        /// 某全事件数
        /// </summary>
        public Var _totalItms;
        /// <summary>
        /// 清除累计事件数
        /// </summary>
        public Var _clear;
        /// <summary>
        /// 当前报警状态
        /// </summary>
        public Var _nowStatus;
        /// <summary>
        /// 事件打印属性
        /// </summary>
        public EvtPrtPrm _prt;
        /// <summary>
        /// 分组统计 _groupCount[MaxGroupCount]
        /// </summary>
        public EvtCntOffsTab _groupCount;
        /// <summary>
        /// 单个事件累计次数
        /// </summary>
        public Var _totalCount;
        /// <summary>
        /// 单个事件累计时间
        /// </summary>
        public Var _totalTime;
        /// <summary>
        /// 清除单个事件累计寄存器
        /// </summary>
        public Var _clearTotal;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // The event list is read first, through EvtLogOffsTab, whose entries are EvtLog
            // records.
            reader.ReadRelativeData(StartReadPosition,node,context,()=>new EvtLogOffsTab(), "_evts", nameof(_evts),"->EvtLogOffsTab","//111108:调整使扩展方便。");
            reader.ReadRelativeData(StartReadPosition, node, context, ()=>new TExStore(),  "_store", "扩展存储", "->TExStore", "扩展存储");
            // _exFmt is read with no comment text and no explanation, so only its raw value
            // appears.
            reader.ReadUInt32(node, "_exFmt", "打印格式");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_nowItms", "当前事件数", "->Var",
                "当前事件数//120111");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_totalItms", "累计事件数", "->Var",
                "累计事件数//120111");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_clear", "清除累计事件数", "->Var",
                "清除累计事件数//120111");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_nowStatus", "当前报警状态", "->Var",
                "当前报警状态");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtPrtPrm(), "_prt", "事件打印属性", "->EvtPrtPrm",
                "事件打印属性");
            // The group counts are read through EvtCntOffsTab, a table type, rather than as a
            // fixed array of the size named in the field summary.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtCntOffsTab(), "_groupCount",
                nameof(_groupCount), "->EvtCntOffsTab", "//160505:分组统计。");
            // The last three links hold per-event totals: the count, the time, and the register
            // that clears them.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_totalCount", "单个事件累计次数",
                "->Var", "单个事件累计次数//180726");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_totalTime", "单个事件累计时间",
                "->Var", "单个事件累计时间//180726");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_clearTotal", "清除单个事件累计寄存器",
                "->Var", "清除单个事件累计寄存器//180726");

        }   
    }
}
