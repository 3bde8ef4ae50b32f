/*
 * Reads a condition-control record. It makes the base call, sets a node description, reads and
 * explains a 16-bit flag, reads a 16-bit grade and a 32-bit authority word, then reads a relative
 * reference to a CondLogicOffsTab table of logic terms. The flag holds the OP1 and OP2 combining
 * operators and switches for the grade and authority checks.
 */
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// CondCtrl
    /// </summary>
    class CondCtrl : StructBase
    {
        public ushort _flag;
        public ushort _grade;
        public uint _auth;
        public CondLogicOffsTab _logic;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "条件控制\r\n//【注1】条件表达式:等级控制(OP1)权限控制(OP2)逻辑控制\r\n//【注2】逻辑控制表达式为:\r\n((_logic[0](COP0)_logic[1])(COP1)_logic[2])......) (COPN-2)_logic[N-1]\r\n其中COP0, COP1,...COPN-2等条件关系符在_logic中定义。";
            // Read order _flag, _grade, _auth, _logic is the on-disk layout.
            ExplanFlag(reader.ReadUInt16(node, "_flag", "_flag", "//bit0~2(选择符OP1)-(0-无,1-与,2-或) \r\n//bit3~5(选择符OP2)-(定义同上)\r\n//bit8(使用等级控制)\r\n//bit9(使用权限控制)"));
            reader.ReadUInt16(node, "_grade", "等级控制");
            reader.ReadUInt32(node, "_auth", "权限控制");
            // Resolved relative to StartReadPosition into a CondLogicOffsTab, which builds each
            // entry with CondLogic's factory.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new CondLogicOffsTab(), "_logic", "_logic", "->CondLogicOffsTab");
        }

        #region private
        /// <summary>
        /// Example: flag 0x0309 gives OP1 = 1 (and), OP2 = (0x309&gt;&gt;3)&amp;7 = 1 (and), and
        /// bits 8 and 9 both ON. Bits 6–7 and 10–15 are not reported.
        /// </summary>
        private static void ExplanFlag(FieldItem<ushort> flagItem)
        {
            var flag = flagItem.Value;

            var stringBuilder = new StringBuilder();
            stringBuilder.Append("flag:");
            stringBuilder.AppendLine(flag.GetHexStr());

            ExplanOp1(stringBuilder, flag);
            ExplanOp2(stringBuilder, flag);
            stringBuilder.AppendLine(((flag >> 8 & 1) == 1) ? "bit8(使用等级控制):ON" : "bit8(使用等级控制):OFF");
            // Append rather than AppendLine, since this is the last line and no trailing newline
            // is wanted.
            stringBuilder.Append(((flag >> 9 & 1) == 1) ? "bit9(使用权限控制):ON" : "bit9(使用权限控制):OFF");

            flagItem.Explanation = stringBuilder.ToString();
        }

        /// <summary>
        /// A 3-bit field, values 0–7. Values 3–7 are written as an anomaly line with the value
        /// instead of throwing.
        /// </summary>
        private static void ExplanOp2(StringBuilder sb, ushort flag)
        {
            var op2 = flag >> 3 & 7;
            switch (op2)
            {
                case 0:
                    sb.AppendLine("bit3~5(选择符OP2):0-无");
                    break;
                case 1:
                    sb.AppendLine("bit3~5(选择符OP2):1-与");
                    break;
                case 2:
                    sb.AppendLine("bit3~5(选择符OP2):2-或");
                    break;
                default:
                    sb.AppendLine("bit3~5(选择符OP2):数据异常-" + op2);
                    break;
            }
        }

        private static void ExplanOp1(StringBuilder sb, ushort flag)
        {
            // Uses the same decoding as ExplanOp2, but on bits 0–2.
            var op1 = flag & 7;
            switch (op1)
            {
                case 0:
                    sb.AppendLine("bit0~2(选择符OP1):0-无");
                    break;
                case 1:
                    sb.AppendLine("bit0~2(选择符OP1):1-与");
                    break;
                case 2:
                    sb.AppendLine("bit0~2(选择符OP1):2-或");
                    break;
                default:
                    sb.AppendLine("bit0~2(选择符OP1):数据异常-" + op1);
                    break;
            }
        }
        #endregion
    }
}
