/*
 * Reads a canvas component: first its closed-graph base, then the canvas flag, refresh cycle and
 * delay count as 32-bit values, then the trigger condition and a read-address Var. The reads
 * follow the field order, so the nested graph must come first in the stored data.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{


    /// <summary>
    /// 画布元件 记录当前画布的快照,一般都是存储到历史文件,通过调取历史文件,重新显示就可以实现历史画面的再现
    /// </summary>
    internal class TCmpCanvas : StructBase
    {
        /// <summary>
        /// 封闭图形
        /// </summary>
        public TCloseGraph _graph;

        /// <summary>
        /// bit0~3(模式)-(0-单色,1-565多色,2-,...)
        /// </summary>

        public uint _cvsFlg;


        /// <summary>
        /// 刷新时间间隔(单位百毫秒),0表示不使用周期触发
        /// </summary>
        public uint _cycle;


        /// <summary>
        /// 延迟执行的周期数(0表示不延迟)
        /// </summary>
        public int _nDelays;


        /// <summary>
        /// 触发条件
        /// </summary>
        public CondTrig _trig;


        /// <summary>
        /// 读地址(数据类型为无类型)
        /// </summary>
        public Var _read;

        public TCmpCanvas()
        {
            // Only _graph is created here, and the constructor leaves _trig and _read null.
            _graph = new TCloseGraph();
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCloseGraph(), "_graph", "封闭图形", "->TCloseGraph", "封闭图形");
            reader.ReadUInt32(node, "_cvsFlg", "_cvsFlg", "//bit0~3(模式)-(0-单色,1-565多色,2-,...)");
            // Example: a _cycle of 5 means a refresh every 500 ms, because the unit is hundreds of
            // milliseconds.
            reader.ReadUInt32(node, "_cycle", "_cycle", "//刷新时间间隔(单位百毫秒),0表示不使用周期触发");
            reader.ReadUInt32(node, "_nDelays", "_nDelays", "//延迟执行的周期数(0表示不延迟)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件", "->CondTrig", "触发条件");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_read", "读地址(数据类型为无类型)", "->Var", "读地址(数据类型为无类型)");

        }
    }
}
