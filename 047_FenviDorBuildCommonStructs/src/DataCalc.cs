/*
 * Decodes an event data-calculation record into a StructNode. After the base step it labels the
 * node, reads a 32-bit flag, turns the flag into readable text and follows two relative links to
 * Var parameters. ExplanFlag writes the hex value first, then hands the bit fields to ExplanMode,
 * ExplanOp and ExplanDire in that order, so the explanation lists mode, operator and direction
 * from top to bottom. The helpers are static and share only the StringBuilder passed in.
 */
using System.IO;
using FenviDor.Build.Common;
using WindowsFormsApplication1.Structs.Basic;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 事件数据运算
    /// </summary>
    class DataCalc : StructBase
    {
        /// <summary>
        /// 标志
        /// </summary>
        public uint _flag = 0;
        /// <summary>
        /// 第一参数(对应比例最小值或增益或逻辑算数或移位数)
        /// </summary>
        public Var[] _prm { get; private set; }

        /// <summary>
        /// The constructor only sizes _prm to two slots, one for each parameter read below; both
        /// slots stay null here.
        /// </summary>
        public DataCalc()
        {
            _prm = new Var[2];
        }

        /// <inheritdoc />
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "运算";
            // The FieldItem returned by ReadUInt32 goes straight to ExplanFlag, which sets its
            // Explanation from the decoded value.
            ExplanFlag(reader.ReadUInt32(node, "_flag", nameof(_flag), "//bit0~3(运算方式)-(0-比例,1-缩放,2-逻辑,3-移位)\r\n//bit4~7(逻辑运算符)-(0-AND,1-OR,2-XOR)\r\n//bit8~11(移位方向)-(0-向左,1-向右)"));
            // _prm[0] and _prm[1] are read as two separate relative links rather than one array
            // read. Their order decides which link is the minimum or gain and which is the maximum
            // or offset.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_prm[0]", "_prm[0]", "->Var[]", "对应比例最小值或增益或逻辑算数或移位数");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_prm[1]", "_prm[1]", "->Var[]", "比例最大值或偏移量");
        }
        /// <summary>
        /// 解释flag
        /// </summary>
        /// <param name="fieldItem"></param>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            // GetHexStr renders the whole flag, so bits outside the decoded fields still show in
            // this first line.
            sb.AppendLine(flag.GetHexStr());
            ExplanMode(sb, flag);
            ExplanOp(sb, flag);
            ExplanDire(sb, flag);
            fieldItem.Explanation = sb.ToString();
        }
        /// <summary>
        /// 输出方向
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="flag"></param>
        private static void ExplanDire(StringBuilder sb, uint flag)
        {
            // Bits 8 to 11 are shifted down and masked with 0xF, giving 0 to 15, but only 0 and 1
            // have names. For flag 0x112, (0x112 >> 8) & 0xF = 1, which prints as shift right.
            var val = (flag >> 8) & 0xF;
            switch (val)
            {
                case 0:
                    sb.AppendLine("bit8~11(移位方向):0-向左");
                    break;
                case 1:
                    sb.AppendLine("bit8~11(移位方向):1-向右");
                    break;
                default:
                    sb.AppendLine("bit8~11(移位方向)数据异常:" + val);
                    break;
            }
        }
        /// <summary>
        /// 输出逻辑运算符
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="flag"></param>
        private static void ExplanOp(StringBuilder sb, uint flag)
        {
            // Bits 4 to 7 select the logical operator. For flag 0x112, (0x112 >> 4) & 0xF = 1,
            // which prints OR; values 3 to 15 reach the default branch and print the raw number.
            var val = (flag >> 4) & 0xF;
            switch (val)
            {
                case 0:
                    sb.AppendLine("bit4~7(逻辑运算符):0-AND");
                    break;
                case 1:
                    sb.AppendLine("bit4~7(逻辑运算符):1-OR");
                    break;
                case 2:
                    sb.AppendLine("bit4~7(逻辑运算符):2-XOR");
                    break;
                default:
                    sb.AppendLine("bit4~7(逻辑运算符)数据异常" + val);
                    break;
            }
        }
        /// <summary>
        /// 输出方式
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="flag"></param>
        private static void ExplanMode(StringBuilder sb, uint flag)
        {
            // The low four bits pick the calculation mode. Flag 0x112 masks to 2, the logical
            // mode, while 4 to 15 fall into the anomaly branch.
            var val = flag & 0xF;
            switch (val)
            {
                case 0:
                    sb.AppendLine("bit0~3(运算方式):0-比例");
                    break;
                case 1:
                    sb.AppendLine("bit0~3(运算方式):1-缩放");
                    break;
                case 2:
                    sb.AppendLine("bit0~3(运算方式):2-逻辑");
                    break;
                case 3:
                    sb.AppendLine("bit0~3(运算方式):3-移位");
                    break;
                default:
                    sb.AppendLine("bit0~3(运算方式)数据异常:" + val);
                    break;
            }
        }
    }
}
