/*
 * Reads a disc-style trend component: the underlying TCmpTrend, a disc flag and an inner radius,
 * then five Var entries. The Vars cover time span, start position, browse register, and the circle
 * counts to export before and after the browsed one. The constructor creates only _trd, _timeSpan
 * and _startPos.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{

    /// <summary>
    /// 曲线全周一点
    /// </summary>
    internal class TCmpDisc : StructBase
    {
        public TCmpTrend _trd;
        public uint _dscFlg;
        public int _scale;
        public Var _timeSpan;
        public Var _startPos;
        public Var _brws;
        public Var _forwardCircles;
        public Var _backwardCircles;
        public TCmpDisc()
        {
            _trd = new TCmpTrend();
            _timeSpan = new Var();
            _startPos = new Var();
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpTrend(), "_trd", "曲线基础数据", "->TCmpTrend", "曲线基础数据");
            // _dscFlg and _scale are each read as 32-bit values, which places the first Var right
            // after them.
            reader.ReadUInt32(node, "_dscFlg", "_dscFlg", "//bit0()");
            reader.ReadUInt32(node, "_scale", "_scale", "//圆盘内半径");
            // Example: a time span of 24 covers one full day, since its unit is hours.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_timeSpan", "时间长度(单位小时)", "->Var", "时间长度(单位小时)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_startPos", "开始位置", "->Var", "开始位置");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_brws", "浏览寄存器", "->Var", "浏览寄存器");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_forwardCircles", "导出当前浏览圈之前的圈数", "->Var", "导出当前浏览圈之前的圈数");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_backwardCircles", "导出当前浏览圈之后的圈数", "->Var", "导出当前浏览圈之后的圈数");
        }
    }
}
