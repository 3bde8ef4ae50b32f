/*
 * Decodes a slider or jog-shuttle component from a binary stream into a StructNode tree.
 * GenerateStructNode reads the flag word and explains it at once. It then reads the inline area,
 * slider size, background extent, scale step and click multiplier, two gallery IDs and two
 * shadows. Last come relative entries for the addresses, limits, scale, operation settings, before
 * and after notifications, enable and display control, and the dynamic graphic. ExplanFlag splits
 * the flag across three decoding helpers plus two single bits; those helpers throw on values they
 * do not list, which stops decoding of the whole component.
 */
using System;
using System.Text;
using FenviDor.Spy.Extensions;
using FenviDor.Spy.ViewModels.Extensions;
using ICSharpCode.Core;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 滑动块/飞梭构件
    /// </summary>
    internal class TCmpSlide : StructBase
    {
        /// <summary>
        /// 状态字
        /// </summary>
        public uint _flag;

        /// <summary>
        /// 区域
        /// </summary>
        public Rect _rt;

        /// <summary>
        /// 滑块尺寸(宽和高)
        /// </summary>
        public Size _szSlide;

        /// <summary>
        /// 背景图高度(水平方向)或宽度(垂直方向)
        /// </summary>
        public uint _htBakGrd;

        /// <summary>
        /// 最小刻度
        /// </summary>
        public int _minSclVal;

        /// <summary>
        /// 每次点击增加最小刻度的倍数(0表示不使用)
        /// </summary>
        public int _mults;

        /// <summary>
        ///  图库(位图,向量图) ID号,[0]-背景
        /// </summary>
        public uint[] _gIds;

        /// <summary>
        /// 图库阴影,[0]-背景
        /// </summary>
        public TShadow[] _shds;

        /// <summary>
        /// 读地址
        /// </summary>
        public Var _read;

        /// <summary>
        /// 写地址
        /// </summary>
        public Var _write;

        /// <summary>
        /// 最小值
        /// </summary>
        public Var _minVal;

        /// <summary>
        /// 最大值
        /// </summary>
        public Var _maxVal;

        /// <summary>
        /// 刻度
        /// </summary>
        public ScaleInf _sclInf;

        /// <summary>
        /// 操作属性(操作确认、特效操作等)
        /// </summary>
        public OperPrm _operPrm;

        /// <summary>
        /// 操作前通知
        /// </summary>
        public OperGrps[] _notify;

        /// <summary>
        /// 使能控制
        /// </summary>
        public CondCtrl _enbCtrl;

        /// <summary>
        /// 显现控制
        /// </summary>
        public CondCtrl _dspCtrl;

        /// <summary>
        /// 动态图形
        /// </summary>
        public DynaGraphCtrl _dyna;

        /// <summary>
        /// The three arrays are sized to two, matching the paired [0] and [1] reads of gallery IDs,
        /// shadows and notifications.
        /// </summary>
        public TCmpSlide()
        {
            _rt = new Rect();
            _szSlide = new Size();
            _gIds = new uint[2];
            _shds = new TShadow[2];
            _notify = new OperGrps[2];
            _dyna = new DynaGraphCtrl();
        }
        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // ExplanFlag runs before any later field is read, so an unlisted shape, direction or
            // enable value throws here and the remaining fields are never read.
            ExplanFlag(reader.ReadUInt32(node, "_flag", "flag",
                                         "////bit0~1(形状)-(0-滑动块,1-飞梭)\r\n//bit4~6(方向)-(0-向上,1-向下,2-向左,3-向右,4-顺时针,5-逆时针)\r\n//bit8~10(使能条件不符时)-(0-无,1-显示无效标记,2-隐藏)\r\n//bit16(显示刻度)\r\n//bit17(划动过程实时改变值)\r\n"));
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域");
            reader.ReadBaseData(node, context, () => new Size(), "_szSlide", "滑块尺寸(宽和高)", "->Size", "滑块尺寸(宽和高)");
            reader.ReadUInt32(node, "_htBakGrd", "_htBakGrd", "背景图高度(水平方向)或宽度(垂直方向)");
            reader.ReadInt32(node, "_minSclVal", "_minSclVal", "最小刻度");
            reader.ReadInt32(node, "_mults", "_mults", "每次点击增加最小刻度的倍数(0表示不使用)");
            // Index 0 is the background and index 1 the slider; each ID's field item goes to
            // SearchHelper.InitSearchGalleryInfo as soon as it is read.
            SearchHelper.InitSearchGalleryInfo(reader.ReadUInt32(node, "_gId[0]", "图库ID号", "图库(位图,向量图) ID号,[0]-背景"));
            SearchHelper.InitSearchGalleryInfo(reader.ReadUInt32(node, "_gId[1]", "图库ID号", "图库(位图,向量图) ID号,[1]-滑块"));
            // The shadows follow the same pairing as the IDs: [0] for the background and [1] for
            // the slider.
            reader.ReadBaseData(node, context, () => new TShadow(), "_shds[0]", "图库阴影,[0]-背景", "->TShadow");
            reader.ReadBaseData(node, context, () => new TShadow(), "_shds[1]", "图库阴影,[1]-滑块", "->TShadow");
            // The read and write addresses, then the minimum and maximum, come as separate
            // relative entries in this order.
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_read", "读地址", "->Var", "读地址");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_write", "写地址", "->Var", "写地址");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_minVal", "最小值", "->Var", "最小值");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_maxVal", "最大值", "->Var", "最大值");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new ScaleInf(), "_sclInf", "刻度", "->ScaleInf ", "刻度");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new OperPrm(), "_operPrm", "操作属性", "->OperPrm", "操作属性(操作确认、特效操作等)");
            // Index 0 holds the notification before the operation and index 1 the one after it.
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new OperGrps(), "_ notify[0]", "操作前通知", "->OperGrps", "操作前通知");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new OperGrps(), "_ notify[1]", "操作后通知", "->OperGrps", "操作后通知");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new CondCtrl(), "_enbCtrl", "使能控制", "->CondCtrl", "使能控制");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", "显现控制");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "动态图形", "->DynaGraphCtrl", "动态图形");
        }

        /// <summary>
        /// Builds the text as the hex value, then the shape, direction and enable lines, then bits
        /// 16 and 17. Example: 0x10121 gives shape 1 (shuttle), direction 2 (left), enable style 1
        /// (show invalid mark), bit16 ON and bit17 OFF.
        /// </summary>
        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            uint flag = fieldItem.Value;
            var sb = new System.Text.StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            ExplanStyle(sb, flag);
            ExplanDirce(sb, flag);
            ExplanEnb(sb, flag);
            // Bits 16 and 17 are plain switches, for showing the scale and for changing the value
            // live while dragging.
            sb.AppendLine((((flag >> 16) & 0x01) == 0x01) ? "bit16(显示刻度):ON" : "bit16(显示刻度):OFF");
            sb.AppendLine((((flag >> 17) & 0x01) == 0x01) ? "bit17(划动过程实时改变值):ON" : "bit17(划动过程实时改变值):OFF");
            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Bits 8 to 10 select the behaviour when the enable condition fails. Only 0, 1 and 2 are
        /// known, and values 3 to 7 throw InvalidOperationException.
        /// </summary>
        private static void ExplanEnb(StringBuilder sb, uint flag)
        {
            uint enbStyle = (flag >> 8) & 0x07;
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
                    throw new InvalidOperationException("未知的类型:" + enbStyle);
            }
        }

        /// <summary>
        /// Only bits 0 and 1 are read, so the value can be 0 to 3. 0 is the slider and 1 the
        /// shuttle, while 2 and 3 throw.
        /// </summary>
        private static void ExplanStyle(StringBuilder sb, uint flag)
        {
            uint style = flag & 0x03;
            switch (style)
            {
                case 0x00:
                    sb.AppendLine("bit0~1(形状)-0-滑动块");
                    break;
                case 0x01:
                    sb.AppendLine("bit0~1(形状)-1-飞梭");
                    break;
                default:
                    throw new InvalidOperationException("异常的数据:" + style);
            }
        }

        /// <summary>
        /// Bits 4 to 6 give values 0 to 7. Values 0 to 5 map to up, down, left, right, clockwise
        /// and anticlockwise, and 6 or 7 throw. Example: flag 0x40 gives 4, clockwise.
        /// </summary>
        private static void ExplanDirce(StringBuilder sb, uint flag)
        {
            uint style = (flag >> 4) & 0x07;
            switch (style)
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
                    sb.AppendLine("bit4~6(方向)-5-逆时针)");
                    break;
                default:
                    throw new InvalidOperationException("异常的数据:" + style);
            }
        }
    }

}
