/*
 * Maps a data-entry component: a text-edit base read first, then an inline data format, input
 * limits and a calculation entry. It also sets a node description that lists the printf-style
 * format codes and marks which of them are unsigned.
 */
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common.Structs
{
    class TCmpDatEdit : StructBase
    {
        public TCmpTxtEdit _edit;
        /// <summary>
        /// 独立结构体
        /// </summary>
        public DataFmt _fmt;
        /// <summary>
        /// 上下限
        /// </summary>
        public AlarmRange _lmt;
        /// <summary>
        /// 运算
        /// </summary>
        public DataCalc _calc;
        
        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = @"【注】
”%d”：有符号数；
”%u”：无符号数、BCD；
”%x”：十六进制数；
”%b”：二进制数；
”%f”：单精度浮点数、双精度浮点数；
数据类型在Var中定义，上述的无符号数、BCD、十六进制数、二进制数，均为无符号数类型。";
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpTxtEdit(), "_edit", "_edit", "->TCmpTxtEdit");
            // The format is inline data read with ReadBaseData, and it passes null as its last
            // argument, unlike the labeled fields around it.
            reader.ReadBaseData(node, context, () => new DataFmt(), "_fmt", "独立结构体", "->DataFmt", null);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new AlarmRange(), "_lmt", "上下限", "->AlarmRange", "上下限");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DataCalc(), "_calc", "运算", "->DataCalc", "运算");
        }
    }
}
