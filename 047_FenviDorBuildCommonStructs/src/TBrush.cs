/*
 * Reads a brush record of three 32-bit words and explains its flag. The low four bits choose the
 * fill kind, and for pattern and gradient fills bits 8-15 choose the variant. GenerateStructNode
 * reads _flag, hands the returned item to ExplanFlag, then reads _pat and _bk. ExplanFlag switches
 * on the main type and calls ExplanFill or ExplanStep for the sub type.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 画刷
    /// </summary>
    internal class TBrush:StructBase
    {
        /// <summary>
        /// GenerateStructNode writes the values it reads to the node; it does not assign them to
        /// these public fields.
        /// </summary>
        public uint _flag;
        public uint _pat;
        public uint _bk;
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", 
@"//bit0~3(主类型)-(0-不填充,1-图样填充,2-渐变填充,3-自定义图样)
//bit8~15(副类型)-
图样填充共27种(0-纯色,1-,...,26-砖型)
渐变填充共22种(0~3-水平,4~7垂直,8~11斜上,12~15斜下,16~19角部,20~21中心)
"));
            reader.ReadUInt32(node, "_pat", "_pat"); 
            reader.ReadUInt32(node, "_bk", "_bk");
        }

        /// <summary>
        /// Example: flag 0x00000502 has main type 2, so the gradient line is written and ExplanStep
        /// reports sub type 5 as vertical. Main types 0 and 3 add no sub-type line, and 4-15 print
        /// as abnormal.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var sb = new System.Text.StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            var type = flag & 0x0F;
            switch (type)
            {
                case 0:
                    sb.AppendLine("bit0~3(主类型):0-不填充");
                    break;
                case 1:
                    sb.AppendLine("bit0~3(主类型):1-图样填充");
                    ExplanFill(sb, flag);
                    break;
                case 2:
                    sb.AppendLine("bit0~3(主类型):2-渐变填充");
                    ExplanStep(sb, flag);
                    break;
                case 3:
                    sb.AppendLine("bit0~3(主类型):3-自定义图样");
                    break;
                default:
                    sb.AppendLine("bit0~3(主类型):数据异常" + (flag & 0x0F));
                    break;
            }
            flagItem.Explanation = sb.ToString();
        }
        /// <summary>
        /// Only sub types 0 (solid) and 26 (brick) are named; any other value of bits 8-15 is
        /// printed as its number, e.g. flag 0x00000C01 prints 12. Append adds no newline, so this
        /// text ends the explanation.
        /// </summary>
        private static void ExplanFill(StringBuilder sb,uint flag)
        {
            var subType = ((flag >> 8) & 0x0FF);
            switch(subType)
            {
                case 0:
                    sb.Append("bit8~15(副类型)-图样填充:0-纯色");
                    break;
                case 26:
                    sb.Append("bit8~15(副类型)-图样填充:26-砖型");
                    break;
                default:
                    sb.Append("bit8~15(副类型)-图样填充:" +((flag >> 8) & 0x0FF));
                    
                    break;
            }
        }
        /// <summary>
        /// Checks the ranges in ascending order and returns at the first match; values 22-255 reach
        /// the abnormal line. Example: sub type 13 fails the first three ranges and prints the
        /// 12-15 diagonal-down line.
        /// </summary>
        private static void ExplanStep(StringBuilder sb,uint flag)
        {
            var subType = ((flag >> 8) & 0x0FF);
            if(subType>= 0&&subType <= 3)
            {
                sb.Append("bit8~15(副类型)-渐变填充:0~3-水平");
                return;
            }
            if (subType >= 4 && subType <= 7)
            {
                sb.Append("bit8~15(副类型)-渐变填充:4~7垂直");
                return;
            }
            if (subType >= 8 && subType <= 11)
            {
                sb.Append("bit8~15(副类型)-渐变填充:8~11斜上");
                return;
            }
            if (subType >= 12 && subType <= 15)
            {
                sb.Append("bit8~15(副类型)-渐变填充:12~15斜下");
                return;
            }
            if (subType >= 16 && subType <= 19)
            {
                sb.Append("bit8~15(副类型)-渐变填充:16~19角部");
                return;
            }
            if (subType >= 20 && subType <= 21)
            {
                sb.Append("bit8~15(副类型)-渐变填充:20~21中心");
                return;
            }
            sb.Append("bit8~15(副类型):数据异常-" + subType);
        }
    }
}
