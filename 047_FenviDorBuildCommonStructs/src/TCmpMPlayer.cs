/*
 * Decodes a multimedia player component from a binary stream into a StructNode tree for display.
 * GenerateStructNode first lets the base class handle its part. It then reads the flag word, the
 * inline area and background brush, and four relative entries: file path, control, status and
 * display control. Every read advances the same reader, so the calls must stay in the stream's
 * field order.
 */
using FenviDor.Spy.Extensions;

namespace FenviDor.Build.Common.Structs
{
    ///<summary>
    /// 多媒体播放器构件
    /// </summary>
    internal class TCmpMPlayer : StructBase
    {
        /// <summary>
        ///状态字 
        /// </summary>
        public uint _flag;

        /// <summary>
        /// 区域
        /// </summary>
        public Rect _rt;

        /// <summary>
        /// 背景色
        /// </summary>
        public TBrush _bkGrd;

        /// <summary>
        /// 文件路径寄存器
        /// 指向FilePath_类型结构
        /// </summary>
        public Var _fileName;

        /// <summary>
        /// 控制寄存器,指向ctr_MP_类型结构
        /// </summary>
        public Var _control;

        /// <summary>
        /// 状态寄存器,指向sta_MP_类型结构
        /// </summary>
        public Var _status;

        /// <summary>
        /// 显现控制
        /// </summary>
        public CondCtrl _dspCtrl;

        public TCmpMPlayer()
        {
            _rt = new Rect();
            _bkGrd = new TBrush();
            _fileName = new Var();
            _control = new Var();
        }

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // Only bit0 is listed in the note for this flag, and no explanation text is built from
            // its value.
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0");
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域");
            reader.ReadBaseData(node, context, () => new TBrush(), "_bkGrd", "背景色", "->TBrush");
            // These four go through ReadRelativeData with StartReadPosition, so they are located
            // from the structure's start rather than read inline like _rt and _bkGrd.
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_fileName", "文件路径寄存器", "->Var", "文件路径寄存器");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_control", "控制寄存器", "->Var", "控制寄存器");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_status", "状态寄存器", "->Var", "状态寄存器");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl");
        }
    }
}
