/*
 * Reads one table cell's display settings: a flag, a channel number, and integer and decimal digit
 * counts, then a calculation block and an alarm range through relative reads. ExplanFlag turns the
 * flag into text. ExplanAlign handles the three-bit alignment field, and the remaining single bits
 * are reported as ON or OFF. LstChnPrmOffsTab lets an offset table build these cells.
 */
using System.IO;
using System.Text;
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    /// <summary>
    /// 表格单元格内容
    /// </summary>
    [StructConvert] 
    internal class LstChnPrm : StructBase 
    { 
        #region 属性(字段)
        /// <summary>
        /// //bit0~2(对齐方式)-(0-居中,1-左对齐,2-右对齐)
        ///  //bit4(前导零)
        ///  //bit5(字节交换)
        ///  //bit6(Unicode)
        /// </summary>
        public uint _flag;
    
        /// <summary>
        /// 通道号
        /// </summary>
        public uint _iChs;
    
        /// <summary>
        /// 整数位
        /// </summary>
        public uint _nInts;
    
        /// <summary>
        /// 小数位
        /// </summary>
        public uint _nDecs;
    
        /// <summary>
        /// 运算
        /// </summary>
        public DataCalc _calc;
    
        /// <summary>
        /// 上下限设置
        /// </summary>
        public AlarmRange _alm;
        #endregion 
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            var flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0~2(对齐方式)-(0-居中,1-左对齐,2-右对齐)\r\n//bit4(前导零)\r\n//bit5(字节交换)\r\n//bit6(Unicode)");
            ExplanFlag(flag);
            reader.ReadUInt32(node, "_iChs", "通道号", "通道号");
            reader.ReadUInt32(node, "_nInts", "整数位", "整数位");
            reader.ReadUInt32(node, "_nDecs", "小数位", "小数位");
            // Both nested blocks are read with StartReadPosition, and each read gets its own new
            // object from the factory.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DataCalc(), "_calc", "运算", "->DataCalc", "运算", null);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new AlarmRange(), "_alm", "上下限设置", "->AlarmRange", "上下限设置", null);
        }
        
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            StringBuilder text = new StringBuilder();
            text.Append("flag:");
            text.AppendLine(flag.GetHexStr());
            // Alignment is written first, so the explanation lists the fields in ascending bit
            // order: alignment, then bits 4, 5 and 6.
            ExplanAlign(text, flag);
            
            // Bit3 is not reported; it is neither part of the alignment field nor one of the named
            // switches.
            text.AppendLine((flag.GetBits(4, 1)) == 0x01 ? "bit4(前导零):ON" : "bit4(前导零):OFF");
            text.AppendLine((flag.GetBits(5, 1)) == 0x01 ? "bit5(字节交换):ON" : "bit5(字节交换):OFF");
            text.Append((flag.GetBits(6, 1)) == 0x01 ? "bit6(Unicode):ON" : "bit6(Unicode):OFF");
            
            fieldItem.Explanation = text.ToString();
        }

        private static void ExplanAlign(StringBuilder sb, uint flag)
        {
            // The alignment field spans bits 0 to 2, so values 3 to 7 can occur; a value of 4 is
            // written as 数据异常:4.
            var align = flag.GetBits(0, 3);
            switch (align)
            {
                case 0:
                    sb.AppendLine("bit0~2(对齐方式):0-居中");
                    break;
                case 1:
                    sb.AppendLine("bit0~2(对齐方式):1-左对齐");
                    break;
                case 2:
                    sb.AppendLine("bit0~2(对齐方式):2-右对齐");
                    break;
                default:
                    sb.AppendLine("bit0~2(对齐方式)数据异常:" + align);
                    break;
            }
        }

    }
    
    internal class LstChnPrmOffsTab : ObjectOffsetTab<LstChnPrm>
    {
        protected override string GetTypeName()
        {
            return "->LstChnPrm";
        }
        // 此处不会使用到上下文
        protected override LstChnPrm CreateObject()
        {
            // A new cell comes back on every call, so cells read from one table never share state.
            return new LstChnPrm();
        }
    }
} 
