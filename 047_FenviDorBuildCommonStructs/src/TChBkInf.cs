/*
 * Reads one channel record of a ladder trend graph. The record holds a 32-bit flag, decoded into
 * word count, data type and type size, then references to its caption text and to its own sample
 * address. TChBkInfOffsTab specializes ObjectOffsetTab for these records. It supplies the type
 * label, a field name built from each index, and a factory for new TChBkInf objects.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 梯形图趋势单通道参数
    /// </summary>
    internal class TChBkInf:StructBase
    {
        public uint _flag;
        public TStr _str;
        public Var _smp;//趋势通道的独立的采样地址
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // The help text gives 2 as the initial value of bits 0-7, but ExplainFlag prints
            // whatever value is stored.
            ExplainFlag(reader.ReadUInt32(node, "_flag", "_flag",
@"// bit0~7(结构体的DWORD数)-(初始为2)
// bit12~15(数据类型)-(0-无类型,1-有符号数,2-无符号数,3-单精浮点,4-
				   双精浮点,5-BCD,6-字符串)
// bit16~23(类型字节数)"));
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_str", "说明文字", "->TStr");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_smp", "通道独立的采样地址", "->Var");
        }


        /// <summary>
        /// Example: flag 0x00041002 gives 2 DWORDs from bits 0-7, data type 1 (signed) from bits
        /// 12-15, and 4 bytes from bits 16-23. The size line uses Append, so the text ends without
        /// a trailing newline.
        /// </summary>
        private  static void ExplainFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var sb = new System.Text.StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            
            sb.AppendLine("bit0~7(结构体的DWORD数)为:" + (flag & 0xFF));
            ExplainDataType(sb, flag);
            sb.Append("bit16~23(类型字节数)为:" + ((flag >> 16)&0xFF));
            flagItem.Explanation = sb.ToString();
        }
        /// <summary>
        /// The four-bit mask yields 0-15; 0-6 are named, and 7-15 print as abnormal with the value.
        /// </summary>
        private static void ExplainDataType(StringBuilder sb, uint flag)
        {
            uint dataType = ((flag >> 12) & 0x0f);
            switch (dataType)
            {
                case 0:
                    sb.AppendLine("bit12~bit15(数据类型):0-无类型");
                    break;
                case 1:
                    sb.AppendLine("bit12~bit15(数据类型):1-有符号数");
                    break;
                case 2:
                    sb.AppendLine("bit12~bit15(数据类型):2-无符号数");
                    break;
                case 3:
                    sb.AppendLine("bit12~bit15(数据类型):3-单精浮点");
                    break;
                case 4:
                    sb.AppendLine("bit12~bit15(数据类型):4-双精浮点");
                    break;
                case 5:
                    sb.AppendLine("bit12~bit15(数据类型):5-BCD");
                    break;
                case 6:
                    sb.AppendLine("bit12~bit15(数据类型):6-字符串");
                    break;
                default:
                    sb.AppendLine("bit12~bit15(数据类型):数据异常" + dataType);
                    break;
            }
        }
    }
    /// <summary>
    /// 偏移表
    /// </summary>
    internal class TChBkInfOffsTab:ObjectOffsetTab<TChBkInf>
    {
        protected override string GetTypeName()
        {
            return "->TChBkInf";
        }

        /// <summary>
        /// The index is zero-based and the name adds one, so index 0 becomes 通道_1.
        /// </summary>
        protected override string GetFieldName(int index)
        {
            return string.Format("通道_{0}", index + 1);
        }

        protected override TChBkInf CreateObject()
        {
            return new TChBkInf();
        }
    }
}
