/*
 * Describes the binary layout of a bar or sector chart component and turns it into a StructNode
 * tree. GenerateStructNode consumes the fields from the reader in layout order. First come the
 * packed _flag word, the inline Rect and Arc, the scale and the drawing styles. Then come the Var,
 * alarm, target, scale, display and dynamic-graph entries, which are read with StartReadPosition.
 * The _flag field item goes to ExplanFlag, which calls ExplanSharp, ExplanDirec and ExplanType for
 * the multi-bit fields, tests the single bits itself and stores the combined text as the field's
 * Explanation.
 */
namespace FenviDor.Build.Common.Structs
{
    class TCmpBar : StructBase
    {
        /// <summary>
        /// //bit0~1(形状)-(0-棒图,1-扇形图)
        /////bit4~6(方向)-(0-向上,1-向下,2-向左,3-向右,4-顺时针,5-逆时针)
        /////bit8~9(类型)-(0-标准型,1-偏差型)
        ///bit11(显示边框)
        ///bit12(显示背景)
        ///bit13(报警上下限)
        ///bit14(标识目标区域)
        ///bit15(显示百分比)
        ///bit16(显示刻度)
        ///
        /// </summary>
        public uint _flag;
        /// <summary>
        /// Rect
        /// </summary>
        public Rect _rt;
        /// <summary>
        /// 用于扇形图
        /// </summary>
        public Arc _arc;
        /// <summary>
        /// 扇环内径与外径的比例
        /// </summary>
        public int _scale;
        /// <summary>
        /// 边框色
        /// </summary>
        public TPen _frm;
        /// <summary>
        /// 背景色
        /// </summary>
        public TBrush _bkGrd;
        /// <summary>
        /// 棒颜色
        /// </summary>
        public TBrush _bar;
        /// <summary>
        /// 百分比字体
        /// </summary>
        public TFont _ft;
        /// <summary>
        /// 读地址
        /// </summary>
        public Var _read;
        /// <summary>
        /// 原点位置
        /// </summary>
        public Var _orgPos;
        /// <summary>
        /// 最小值
        /// </summary>
        public Var _minVal;
        /// <summary>
        /// 最大值
        /// </summary>
        public Var _maxVal;
        /// <summary>
        /// 报警上下限
        /// </summary>
        public AlarmRange _alm;
        /// <summary>
        /// 目标区域
        /// </summary>
        public TargetArea _obj;
        /// <summary>
        /// 刻度
        /// </summary>
        public ScaleInf _scl;
        /// <summary>
        /// 显现控制
        /// </summary>
        public CondCtrl _dspCtrl;
        /// <summary>
        /// 动态图形
        /// </summary>
        public DynaGraphCtrl _dyna;
        /// <summary>
        /// Pre-creates the inline substructures and the dynamic-graph control; the Var, alarm,
        /// target, scale and display-control fields stay null here.
        /// </summary>
        public TCmpBar()
        {
            this._rt = new Rect();
            this._arc = new Arc();
            this._frm = new TPen();
            this._bkGrd = new TBrush();
            this._bar = new TBrush();
            this._ft = new TFont();
            this._dyna = new DynaGraphCtrl();
        }
        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            // Runs before any field read, so the base class handles the reader and node first.
            base.GenerateStructNode(reader, node, context);
            // The reads below must stay in this exact order because each one consumes the next
            // bytes of the stream; moving or dropping one shifts every later field.
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", @"//bit0~1(形状)-(0-棒图,1-扇形图)
//bit4~6(方向)-(0-向上,1-向下,2-向左,3-向右,4-顺时针,5-逆时针)
//bit8~9(类型)-(0-标准型,1-偏差型)
//bit11(显示边框)
//bit12(显示背景)
//bit13(报警上下限)
//bit14(标识目标区域)
//bit15(显示百分比)
//bit16(显示刻度)
"));
            // Rect, Arc, pen, brushes and font are read with ReadBaseData, which is not given
            // StartReadPosition, while every field from _read on goes through ReadRelativeData
            // with StartReadPosition.
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "_rt", "->Rect");
            reader.ReadBaseData(node, context, () => new Arc(), "_arc", "用于扇形图", "->Arc");
            // _scale is kept as a raw uint with no decoding; per its label the range is 0 to 99,
            // the inner-to-outer radius ratio in percent, with 0 meaning a plain sector.
            reader.ReadUInt32(node, "_scale", "扇环内径与外径的比例", "扇环内径与外径的比例, 范围为0~99,对应0%~99%的比例值,0表示扇形");
            reader.ReadBaseData(node, context, () => new TPen(), "_frm", "边框色", "->TPen", "边框色");
            reader.ReadBaseData(node, context, () => new TBrush(), "_bkGrd", "背景色", "->TBrush", "背景色");
            reader.ReadBaseData(node, context, () => new TBrush(), "_bar", "棒颜色", "->TBrush", "棒颜色");
            reader.ReadBaseData(node, context, () => new TFont(), "_ft", "百分比字体", "->TFont", "百分比字体");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_read", "读地址", "->Var", "读地址");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_orgPos", "原点位置", "->Var", "原点位置");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_minVal", "最小值", "->Var", "最小值");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_maxVal", "最大值", "->Var", "最大值");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new AlarmRange(), "_alm", "报警上下限", "->AlarmRange", "报警上下限");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TargetArea(), "_obj", "目标区域", "->TargetArea", "目标区域");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ScaleInf(), "_scl", "刻度", "->ScaleInf", "刻度");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", "显现控制");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "动态图形", "->DynaGraphCtrl", "动态图形");
        }

        /// <summary>
        /// Builds a multi-line explanation: a hex header, one line each for shape, direction and
        /// type, then ON or OFF for bits 11 to 16. For 0x18011 it reports shape 1 (sector),
        /// direction 1 (down), type 0 (standard), bits 15 and 16 ON and bits 11 to 14 OFF.
        /// </summary>
        static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var value = fieldItem.Value;
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("flag:");
            builder.AppendLine(value.GetHexStr());
            // The order of these calls fixes the order of the lines in the explanation.
            ExplanSharp(builder, value);
            ExplanDirec(builder, value);
            ExplanType(builder, value);
            builder.AppendLine((value >> 11 & 1u) == 1u ? "bit11(显示边框):ON" : "bit11(显示边框):OFF");
            builder.AppendLine((value >> 12 & 1u) == 1u ? "bit12(显示背景):ON" : "bit12(显示背景):OFF");
            builder.AppendLine((value >> 13 & 1u) == 1u ? "bit13(报警上下限):ON" : "bit13(报警上下限):OFF");
            builder.AppendLine((value >> 14 & 1u) == 1u ? "bit14(标识目标区域):ON" : "bit14(标识目标区域):OFF");
            builder.AppendLine((value >> 15 & 1u) == 1u ? "bit15(显示百分比):ON" : "bit15(显示百分比):OFF");
            // Append instead of AppendLine, so this explanation ends without a trailing newline.
            builder.Append((value >> 16 & 1u) == 1u ? "bit16(显示刻度):ON" : "bit16(显示刻度):OFF");
            fieldItem.Explanation = builder.ToString();
        }

        static void ExplanType(System.Text.StringBuilder sb, uint flag)
        {
            // Two-bit field at bits 8 and 9; only 0 (standard) and 1 (deviation) are named, so 2
            // and 3 produce an abnormal-data line carrying the raw value.
            var s = flag >> 8 & 3u;
            switch (s)
            {
                case 0:
                    sb.AppendLine("bit8~9(类型)-0-标准型");
                    break;
                case 1:
                    sb.AppendLine("bit8~9(类型)-1-偏差型");
                    break;
                default:
                    sb.AppendLine("bit8~9(类型)-数据异常" + s);
                    break;
            }
        }

        static void ExplanDirec(System.Text.StringBuilder sb, uint flag)
        {
            // Three-bit field at bits 4 to 6, giving 0 to 7. Values 0 to 5 are up, down, left,
            // right, clockwise and counterclockwise, and 6 or 7 fall to the abnormal-data line.
            // Example: 0x35 gives (0x35 >> 4) & 7 = 3, right.
            var s = flag >> 4 & 7u;
            switch (s)
            {
                case 0:
                    sb.AppendLine("bit4~6(方向)-0-向上");
                    break;
                case 1:
                    sb.AppendLine("bit4~6(方向)-1-向下");
                    break;
                case 2:
                    sb.AppendLine("bit4~6(方向)-2-向左");
                    break;
                case 3:
                    sb.AppendLine("bit4~6(方向)-3-向右");
                    break;
                case 4:
                    sb.AppendLine("bit4~6(方向)-4-顺时针");
                    break;
                case 5:
                    sb.AppendLine("bit4~6(方向)-5-逆时针");
                    break;
                default:
                    sb.AppendLine("bit4~6(方向)-数据异常:" + s);
                    break;
            }
        }
        static void ExplanSharp(System.Text.StringBuilder sb, uint flag)
        {
            // Bits 0 and 1: 0 is bar and 1 is sector; 2 and 3 are reported as abnormal with the
            // value appended.
            var s = flag & 3u;
            switch (s)
            {
                case 0:
                    sb.AppendLine("bit0~1(形状)-0-棒图");
                    break;
                case 1:
                    sb.AppendLine("bit0~1(形状)-1-扇形图");
                    break;
                default:
                    sb.AppendLine("bit0~1(形状)-数据异常:" + s);
                    break;
            }
        }
    }
}
