/*
 * Reads a slider component record into the node tree and, at top level, decodes its flag word and
 * passes its two gallery ID fields to SearchHelper.InitSearchGalleryInfo. The flag is followed by
 * inline layout fields, scalar scale settings, gallery IDs and shadows. Relative sub-structs come
 * last: read and write addresses, value limits, scale, operation properties, pre- and
 * post-operation notifications, and enable, display and dynamic-graphic control. ExplanFlag hands
 * each bit field to a helper that appends one line to a shared StringBuilder, and it assigns the
 * Explanation only after every helper succeeds.
 */
namespace FenviDor.Build.Common.Structs
{
    using System.IO;
    using System.Linq;
    using System.Text;

    public partial class TCmpSlide : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Counts sub-struct reads only: _rt is 0, _szSlide 1, the two shadows 2 and 3, and the
            // relative fields run from _read at 4 to _dyna at 14.
            int codeExtCompStructRed = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;
            }

            //flag
            FieldItem<uint> flagItem = reader.ReadUInt32(node, "_flag", "flag", "////bit0~1(形状)-(0-滑动块,1-飞梭)\r\n//bit4~6(方向)-(0-向上,1-向下,2-向左,3-向右,4-顺时针,5-逆时针)\r\n//bit8~10(使能条件不符时)-(0-无,1-显示无效标记,2-隐藏)\r\n//bit16(显示刻度)\r\n//bit17(划动过程实时改变值)\r\n", null, parentId, false, false);
            // At top level, decoding happens right after the flag is read, so an unknown bit value
            // throws out of this method before _rt or any later field is read.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }

            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域", null, parentId, codeExtCompStructRed++);
            reader.ReadBaseData(node, context, () => new Size(), "_szSlide", "滑块尺寸(宽和高)", "->Size", "滑块尺寸(宽和高)", null, parentId, codeExtCompStructRed++);
            // Background height for horizontal sliders, width for vertical ones.
            reader.ReadUInt32(node, "_htBakGrd", "_htBakGrd", "背景图高度(水平方向)或宽度(垂直方向)", null, parentId, false, false);
            reader.ReadInt32(node, "_minSclVal", "_minSclVal", "最小刻度", parentId, false);
            // The multiple of the minimum scale added per click; 0 turns click stepping off.
            reader.ReadInt32(node, "_mults", "_mults", "每次点击增加最小刻度的倍数(0表示不使用)", parentId, false);
            FieldItem<uint> backgroundGid = reader.ReadUInt32(node, "_gId[0]", "图库ID号", "图库(位图,向量图) ID号,[0]-背景", null, parentId, false, false);
            FieldItem<uint> sliderGid = reader.ReadUInt32(node, "_gId[1]", "图库ID号", "图库(位图,向量图) ID号,[1]-滑块", null, parentId, false, false);
            // Both gallery IDs are handed to the search helper only for top-level reads,
            // background first and slider second.
            if (string.IsNullOrEmpty(parentId))
            {
                SearchHelper.InitSearchGalleryInfo(backgroundGid);
                SearchHelper.InitSearchGalleryInfo(sliderGid);
            }

            reader.ReadBaseData(node, context, () => new TShadow(), "_shds[0]", "图库阴影,[0]-背景", "->TShadow", null, null, parentId, codeExtCompStructRed++);
            reader.ReadBaseData(node, context, () => new TShadow(), "_shds[1]", "图库阴影,[1]-滑块", "->TShadow", null, null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_read", "读地址", "->Var", "读地址", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_write", "写地址", "->Var", "写地址", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_minVal", "最小值", "->Var", "最小值", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_maxVal", "最大值", "->Var", "最大值", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new ScaleInf(), "_sclInf", "刻度", "->ScaleInf ", "刻度", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new OperPrm(), "_operPrm", "操作属性", "->OperPrm", "操作属性(操作确认、特效操作等)", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new OperGrps(), "_ notify[0]", "操作前通知", "->OperGrps", "操作前通知", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new OperGrps(), "_ notify[1]", "操作后通知", "->OperGrps", "操作后通知", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new CondCtrl(), "_enbCtrl", "使能控制", "->CondCtrl", "使能控制", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", "显现控制", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "动态图形", "->DynaGraphCtrl", "动态图形", null, parentId, codeExtCompStructRed++);
        }

        /// <summary>
        /// Worked example: flag 0x00010021 gives shape 1 (shuttle), direction 0x1002 &amp; 7 = 2
        /// (left), enable mode 0x100 &amp; 7 = 0 (none), bit16 ON and bit17 OFF.
        /// </summary>
        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            ExplanStyle(sb, flag);
            ExplanDirce(sb, flag);
            ExplanEnb(sb, flag);
            // Shift binds tighter than &, so this tests (flag >> 16) & 1. The same holds for bit17
            // and for the shift-and-mask in ExplanEnb.
            sb.AppendLine((flag >> 16 & 0x01) == 1 ? "bit16(显示刻度):ON" : "bit16(显示刻度):OFF");
            sb.AppendLine((flag >> 17 & 0x01) == 1 ? "bit17(划动过程实时改变值):ON" : "bit17(划动过程实时改变值):OFF");
            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Decodes bits 8–10, what the slider does when its enable condition fails: 0 none, 1 show
        /// an invalid marker, 2 hide. Values 3 to 7 throw InvalidOperationException.
        /// </summary>
        private static void ExplanEnb(StringBuilder sb, uint flag)
        {
            var enb = (flag >> 8 & 0x07);

            switch (enb)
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
                    throw new System.InvalidOperationException("未知的类型:" + enb);
            }
        }

        /// <summary>
        /// Decodes bits 0–1 as the shape: 0 slider block, 1 shuttle. Values 2 and 3 throw, and
        /// because this runs first, a bad shape stops the other fields from being decoded.
        /// </summary>
        private static void ExplanStyle(StringBuilder sb, uint flag)
        {
            var style = flag & 0x03;

            switch (style)
            {
                case 0:
                    sb.AppendLine("bit0~1(形状)-0-滑动块");
                    break;

                case 1:
                    sb.AppendLine("bit0~1(形状)-1-飞梭");
                    break;
                default:
                    throw new System.InvalidOperationException("异常的数据:" + style);
            }
        }

        /// <summary>
        /// Decodes bits 4–6 as the direction: 0–3 are up, down, left and right, and 4–5 are
        /// clockwise and counterclockwise. Values 6 and 7 throw.
        /// </summary>
        private static void ExplanDirce(StringBuilder sb, uint flag)
        {
            var dirc = (flag >> 4) & 0x07;
            switch (dirc)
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
                    throw new System.InvalidOperationException("异常的数据:" + dirc);
            }
        }
    }
}
