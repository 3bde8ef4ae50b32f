/*
 * Decodes a table component from a binary stream into a StructNode tree. GenerateStructNode reads
 * and explains the flag word, then reads the inline area, background, frame pen and split pen.
 * Next come the row and column counts, which size the relative height and width arrays that
 * follow. Relative entries for selection output, operation settings, the before and after
 * notifications, and the enable and display controls close the structure. Unlike the slider,
 * ExplanFlag reports an unknown enable style as text instead of throwing.
 */
using System;
using System.Text;
using FenviDor.Spy.Extensions;
using ICSharpCode.Core;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 表格构件
    /// 111209:
    /// 1.当cols或rows满足大表格条件时，设置T_TblEx的内容，标志设置bit16为1。
    /// </summary>
    internal class TCmpTable : StructBase
    {
        /// <summary>
        /// 状态字
        /// bit0(等高),
        /// bit1(等宽),
        /// bit2(隐藏水平分割线)
        /// bit3(隐藏垂直分割线)
        /// bit4(可选中)
        /// bit8~10(使能条件不符时)-(0-无,1-显示无效标记,2-隐藏)
        /// </summary>
        public uint _flag;

        /// <summary>
        /// 区域
        /// </summary>
        public Rect _rt;

        /// <summary>
        /// 背景填充
        /// </summary>
        public TBrush _bkGrd;

        /// <summary>
        /// 外框
        /// </summary>
        public TPen _frm;

        /// <summary>
        /// 分割线
        /// </summary>
        public TPen _split;

        /// <summary>
        /// 行数
        /// </summary>
        public uint _rows;

        /// <summary>
        /// 列数
        /// </summary>
        public uint _cols;

        /// <summary>
        /// 格子高度(共_rows个值) ,等高时设为空指针NULL
        /// _flag.bit0=0 时
        /// </summary>
        public uint[] _gridHt;

        /// <summary>
        /// 格子宽度(共_cols个值) ,等宽时设为空指针NULL
        /// _flag.bit1=0 时
        /// </summary>
        public uint[] _gridWd;

        /// <summary>
        /// 选中输出
        /// </summary>
        public SelGridCtr _sel;

        /// <summary>
        /// 操作属性(操作确认、特效操作等)
        /// </summary>
        public OperPrm _operPrm;

        /// <summary>
        /// 操作前和操作后通知,
        /// [0]表示操作前组(默认) ,[1]表示操作后组
        /// </summary>
        public OperGrps[] _notify { get; private set; }

        /// <summary>
        /// 使能控制
        /// </summary>
        public CondCtrl _enbCtrl;

        /// <summary>
        /// 显现控制
        /// </summary>
        public CondCtrl _dspCtrl;

        /// <summary>
        /// _notify is sized to two, for the before [0] and after [1] groups read at the end.
        /// </summary>
        public TCmpTable()
        {
            _rt = new Rect();
            _bkGrd = new TBrush();
            _frm = new TPen();
            _split = new TPen();
            _notify = new OperGrps[2];
        }

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag",
                                       "//bit0(等高)\r\n//bit1(等宽)\r\n//bit2(隐藏水平分割线)\r\n//bit3(隐藏垂直分割线)\r\n//bit4(可选中)\r\n//bit8~10(使能条件不符时)-(0-无,1-显示无效标记,2-隐藏)\r\n"));

            // These four are inline reads through ReadBaseData, in the order area, background
            // brush, frame pen and split pen.
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "_rt", "->Rect");
            reader.ReadBaseData(node, context, () => new TBrush(), "_bkGrd", "背景填充", "->TBrush");
            reader.ReadBaseData(node, context, () => new TPen(), "_frm", "外框", "->TPen");
            reader.ReadBaseData(node, context, () => new TPen(), "_split", "分割线", "->TPen");
            // Rows and columns must be read before the arrays below, because their values set the
            // array lengths.
            FieldItem<uint> rows = reader.ReadUInt32(node, "_rows", "行数");
            FieldItem<uint> cols = reader.ReadUInt32(node, "_cols", "列数");

            // The lambda captures rows and converts it with Convert.ToInt32, which throws
            // OverflowException for counts above int.MaxValue. A row count of 3 asks
            // ReadUInt32Array for three heights.
            reader.ReadRelativeData(base.StartReadPosition, node, context,
                t => reader.ReadUInt32Array(t, System.Convert.ToInt32(rows.Value), "_gridHt", "格子高度"),
                "_gridHt", "格子高度", "->UInt32[]", "格子高度(共_rows个值) ,等高时设为空指针NULL");

            // Works like the heights, but sized by the column count.
            reader.ReadRelativeData(base.StartReadPosition, node, context,
                t => reader.ReadUInt32Array(t, System.Convert.ToInt32(cols.Value), "_gridWd", "格子宽度"),
                "_gridWd", "格子宽度", "->UInt32[]", "格子宽度(共_cols个值) ,等宽时设为空指针NULL");

            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new SelGridCtr(), "_sel", "选中输出", "->SelGridCtr", "选中输出");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new OperPrm(), "_operPrm", "操作属性", "->OperPrm", "操作属性(操作确认、特效操作等)");
            // Index 0 is the group before the operation and index 1 the group after it, read in
            // that order.
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new OperGrps(), "_notify[0]", "操作前通知", "->OperGrps[]", "操作前通知");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new OperGrps(), "_notify[1]", "操作后通知", "->OperGrps[]", "操作后通知");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new CondCtrl(), "_enbCtrl", "使能控制", "->CondCtrl", "使能控制");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", "显现控制");

        }

        /// <summary>
        /// Appends one ON/OFF line for each of bits 0 to 4, then decodes bits 8 to 10. Example:
        /// 0x113 gives equal height, equal width and selectable ON, both split-line hiding bits
        /// OFF, and enable style 1 (show invalid mark). Styles 3 to 7 produce an abnormal-type line
        /// with the value.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            uint flag = fieldItem.Value;
            var sb = new System.Text.StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((((flag >> 0) & 0x01) == 0x01) ? "bit0(等高):ON" : "bit0(等高):OFF");
            sb.AppendLine((((flag >> 1) & 0x01) == 0x01) ? "bit1(等宽):ON" : "bit1(等宽):OFF");
            sb.AppendLine((((flag >> 2) & 0x01) == 0x01) ? "bit2(隐藏水平分割线):ON" : "bit2(隐藏水平分割线):OFF");
            sb.AppendLine((((flag >> 3) & 0x01) == 0x01) ? "bit3(隐藏垂直分割线):ON" : "bit3(隐藏垂直分割线):OFF");
            sb.AppendLine((((flag >> 4) & 0x01) == 0x01) ? "bit4(可选中):ON" : "bit4(可选中):OFF");
            var enbStyle = (flag >> 8) & 0x07;
            switch (enbStyle)
            {
                case 0:
                    sb.AppendLine("bit8~10(使能条件不符时)-0-无");
                    break;
                case 1:
                    sb.AppendLine("bit8~10(使能条件不符时)-1-显示无效标记");
                    break;
                case 2:
                    sb.AppendLine("bit8~10(使能条件不符时)-2-隐藏");
                    break;
                default:
                    sb.AppendLine("bit8~10(使能条件不符时)类型异常:" + enbStyle);
                    break;
            }

            fieldItem.Explanation = sb.ToString();
        }
    }
}
