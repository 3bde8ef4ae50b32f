/*
 * Builds the node for a bar or sector graphic. It reads a flag word, a Rect, an Arc, a ring scale
 * value, pen, brush and font data in place, and then nine sub-structures through ReadRelativeData
 * from StartReadPosition. All reads share one reader, so their order must follow the binary
 * layout. At top level, ExplanFlag decodes the shape, direction and type fields through three
 * helpers, then six single-bit switches, and stores the text on the flag item.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpBar : StructBase
    {



        








        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Numbers only the sub-structure reads. The two ReadUInt32 calls take no index.
            int index = 0;

            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // Nested reads take the current stream position as the base for the relative reads
                // below.
                StartReadPosition = reader.BaseStream.Position;
            }

            var flagItem = reader.ReadUInt32(node, nameof(_flag),nameof(_flag), @"//bit0~1(形状)-(0-棒图,1-扇形图)
//bit4~6(方向)-(0-向上,1-向下,2-向左,3-向右,4-顺时针,5-逆时针)
//bit8~9(类型)-(0-标准型,1-偏差型)
//bit11(显示边框)
//bit12(显示背景)
//bit13(报警上下限)
//bit14(标识目标区域)
//bit15(显示百分比)
//bit16(显示刻度)
",null, parentId);
            // The flag is decoded only for a top-level node.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }
          

            reader.ReadBaseData(node, context, () => new Rect(), nameof(_rt), nameof(_rt), "->Rect", null, null, parentId, index++);

            reader.ReadBaseData(node, context, () => new Arc(), nameof(_arc), "用于扇形图", "->Arc", null, null, parentId, index++);


            // The value is stored as read. The 0~99 range and the meaning of 0 as a full sector
            // appear only in the description text.
            reader.ReadUInt32(node, nameof(_scale), "扇环内径与外径的比例", @"扇环内径与外径的比例, 范围为0~99,对应0%~99%的比例值,0表示扇形", null, parentId);


            reader.ReadBaseData(node, context, () => new TPen(), nameof(_frm), "边框色", "->TPen", "边框色", null, parentId, index++);

            reader.ReadBaseData(node, context, () => new TBrush(), nameof(_bkGrd), "背景色", "->TBrush", "背景色", null, parentId, index++);
            reader.ReadBaseData(node, context, () => new TBrush(), nameof(_bar), "棒颜色", "->TBrush", "棒颜色", null, parentId, index++);
            reader.ReadBaseData(node, context, () => new TFont(), nameof(_ft), "百分比字体", "->TFont", "百分比字体", null, parentId, index++);

            // These nine reads pass StartReadPosition, unlike the in-place ReadBaseData calls
            // above them.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), nameof(_read)
              , "读地址", "->Var", "读地址", null, parentId, index++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), nameof(_orgPos)
              , "原点位置", "->Var", "原点位置" , null, parentId, index++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), nameof(_minVal)
              , "最小值", "->Var", "最小值" , null, parentId, index++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), nameof(_maxVal)
              , "最大值", "->Var", "最大值" , null, parentId, index++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new AlarmRange(),
                nameof(_alm), "报警上下限", "->AlarmRange", "报警上下限" , null, parentId, index++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TargetArea(),
                nameof(_obj), "目标区域","->TargetArea", "目标区域" , null, parentId, index++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ScaleInf(),
                nameof(_scl), "刻度", "->ScaleInf", "刻度" , null, parentId, index++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), 
                nameof(_dspCtrl), "显现控制", "->CondCtrl", "显现控制" , null, parentId, index++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DynaGraphCtrl(),
                nameof(_dyna), "动态图形", "->DynaGraphCtrl", "动态图形" , null, parentId, index++);

        }
        /// <summary>
        /// Example: flag 0x00010821 gives shape 1, direction 2, type 0, bit11 ON, bits 12~15 OFF
        /// and bit16 ON. The bit16 line uses Append, so the text ends without a newline.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            ExplanSharp(sb, flag);

            ExplanDirec(sb, flag);

            ExplanType(sb, flag);

            // Each switch shifts its bit to position 0 and masks with 1, so every one of bits
            // 11~16 gets an ON or OFF line.
            sb.AppendLine(((flag >> 11) & 1) == 1 ? "bit11(显示边框):ON" : "bit11(显示边框):OFF");

            sb.AppendLine(((flag >> 12) & 1) == 1 ? "bit12(显示背景):ON" : "bit12(显示背景):OFF");
            sb.AppendLine(((flag >> 13) & 1) == 1 ? "bit13(报警上下限):ON" : "bit13(报警上下限):OFF");
            sb.AppendLine(((flag >> 14) & 1) == 1 ? "bit14(标识目标区域):ON" : "bit14(标识目标区域):OFF");
            sb.AppendLine(((flag >> 15) & 1) == 1 ? "bit15(显示百分比):ON" : "bit15(显示百分比):OFF");
            sb.Append(((flag >> 16) & 1) == 1 ? "bit16(显示刻度):ON" : "bit16(显示刻度):OFF");
            fieldItem.Explanation = sb.ToString();
        }


        private static void ExplanType(StringBuilder sb, uint flag)
        {
            // A 2-bit mask allows 0 to 3. Values 2 and 3 go to the default branch and are reported
            // as abnormal.
            uint v = (flag >> 8) & 3;

            switch (v)
            {
                case 0:
                    sb.AppendLine("bit8~9(类型)-0-标准型");
                    break;
                case 1:
                    sb.AppendLine("bit8~9(类型)-1-偏差型");
                    break;
                default:
                    sb.AppendLine($"bit8~9(类型)-数据异常{v}");
                    break;
            }
        }

        private static void ExplanDirec(StringBuilder sb, uint flag)
        {
            // A 3-bit mask allows 0 to 7. Values 6 and 7 have no label and are reported as
            // abnormal.
            uint v = (flag >> 4) & 7;
            switch (v)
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
                    sb.AppendLine($"bit4~6(方向)-数据异常:{v}");
                    break;
            }
        }

        private static void ExplanSharp(StringBuilder sb, uint flag)
        {
            // Only bits 0~1 are kept. A value of 2 or 3 is reported as abnormal with its number.
            uint v = flag & 3;

            switch (v)
            {
                case 0:
                    sb.AppendLine("bit0~1(形状)-0-棒图");
                    break;
                case 1:
                    sb.AppendLine("bit0~1(形状)-1-扇形图");
                    break;
                default:
                    sb.AppendLine($"bit0~1(形状)-数据异常:{v}");
                    break;
            }
        }
    }
}
