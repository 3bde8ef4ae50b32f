/*
 * Decodes a pop-up window component into a StructNode tree. After the base part it reads the flag
 * word and the inline area. It then reads six relative entries in stream order: window number,
 * control bar, trigger condition, display control, variable position and variable size. No bit
 * explanation is attached to the flag.
 */
using FenviDor.Spy.Extensions;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 窗口构件
    /// </summary>
    internal class TCmpPopWin : StructBase
    {
        /// <summary>
        /// 状态字
        /// bit0 :捕获消息
        /// </summary>
        public uint _flag;

        /// <summary>
        /// 区域
        /// </summary>
        public Rect _rt;

        /// <summary>
        /// 弹出窗口号
        /// </summary>
        public Var _winId;

        /// <summary>
        /// 附带窗口控制条
        /// </summary>
        public WinCtrBar _ctrBar;

        /// <summary>
        /// 触发条件
        /// </summary>
        public CondTrig _trig;

        /// <summary>
        /// 显现控制
        /// </summary>
        public CondCtrl _dspCtrl;

        /// <summary>
        /// 位置可变
        /// </summary>
        public Var _pos;

        /// <summary>
        /// 尺寸可变
        /// </summary>
        public Var _sz;

        public TCmpPopWin()
        {
            _rt = new Rect();
        }

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // Per the field's note, bit0 means capturing messages; the value is only recorded, not
            // decoded.
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0\r\n");
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域");
            // Each relative read uses StartReadPosition, so its target is located from the
            // structure's start. The calls must still run in this order because each one takes its
            // slot from the shared reader.
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_winId", "弹出窗口号", "->Var", "弹出窗口号");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new WinCtrBar(), "_ctrBar", "附带窗口控制条", "->WinCtrBar", "附带窗口控制条");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件", "->CondTrig", "触发条件");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", "显现控制");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_pos", "位置可变", "->Var", "位置可变");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_sz", "尺寸可变", "->Var", "尺寸可变");
        }
    }
}
