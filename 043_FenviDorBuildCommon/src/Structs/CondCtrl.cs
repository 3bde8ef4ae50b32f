/*
 * Reads a condition-control record: a 16-bit flag, a grade level, a 32-bit permission mask, and a
 * relative reference to a table of logic conditions. At top level, it attaches a description of
 * how grade, permission and logic combine. It also decodes the flag into the two selector
 * operators and the two enable bits. Nested reads only record the start position used for the
 * table reference.
 */
using System.Globalization;
using System.IO;
using System.Text;
namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 条件控制
    /// </summary>
    public partial class CondCtrl : StructBase
    {
		
		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Top-level reads go through the base class; nested reads take the current position as
            // the origin for the _logic reference.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = @"条件控制
//【注1】条件表达式:等级控制(OP1)权限控制(OP2)逻辑控制
//【注2】逻辑控制表达式为:
((_logic[0](COP0)_logic[1])(COP1)_logic[2])......) (COPN-2)_logic[N-1]
其中COP0, COP1,...COPN-2等条件关系符在_logic中定义。";
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            var flag = reader.ReadUInt16(node, "_flag", "_flag", @"//bit0~2(选择符OP1)-(0-无,1-与,2-或) 
//bit3~5(选择符OP2)-(定义同上)
//bit8(使用等级控制)
//bit9(使用权限控制)", parentId, false);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flag);
            }
            reader.ReadUInt16(node, "_grade", "等级控制", null, parentId, false);
            reader.ReadUInt32(node, "_auth", "权限控制", null, null, parentId, false);
            // This is the only relative reference, so its currentId is fixed at 0 instead of
            // coming from a counter.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondLogicOffsTab(), "_logic",
            "_logic", "->CondLogicOffsTab", null, null, parentId, 0);
        }

        /// <summary>
        /// Produces the hex value, OP1 from bits 0 to 2, OP2 from bits 3 to 5, then bits 8 and 9.
        /// For example, 0x0311 gives OP1 1 (与), OP2 2 (或) and both controls ON.
        /// </summary>
        private static void ExplanFlag(FieldItem<ushort> flagItem)
        {
            var flagNum = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flagNum.GetHexStr());
            ExplanOp1(sb, flagNum);
            ExplanOp2(sb, flagNum);
            sb.AppendLine((flagNum >> 8 & 0x1) == 0x1 ? "bit8(使用等级控制):ON" : "bit8(使用等级控制):OFF");
            sb.Append((flagNum >> 9 & 0x1) == 0x1 ? "bit9(使用权限控制):ON" : "bit9(使用权限控制):OFF");
            flagItem.Explanation = sb.ToString();
        }

        private static void ExplanOp2(StringBuilder sb, ushort flag)
        {
            // Three bits allow 0 to 7, but only 0 to 2 are defined; other values are reported as
            // abnormal.
            var op2 = (flag >> 3) & 0x7;
            switch (op2)
            {
                case 0: sb.AppendLine("bit3~5(选择符OP2):0-无"); break;
                case 1: sb.AppendLine("bit3~5(选择符OP2):1-与"); break;
                case 2: sb.AppendLine("bit3~5(选择符OP2):2-或"); break;
                default: sb.AppendLine("bit3~5(选择符OP2):数据异常-" + op2.ToString(CultureInfo.InvariantCulture)); break;
            }
        }

        private static void ExplanOp1(StringBuilder sb, ushort flag)
        {
            // Same decoding as ExplanOp2, applied to bits 0 to 2.
            var op1 = flag & 0x7;
            switch (op1)
            {
                case 0: sb.AppendLine("bit0~2(选择符OP1):0-无"); break;
                case 1: sb.AppendLine("bit0~2(选择符OP1):1-与"); break;
                case 2: sb.AppendLine("bit0~2(选择符OP1):2-或"); break;
                default: sb.AppendLine("bit0~2(选择符OP1):数据异常-" + op1.ToString(CultureInfo.InvariantCulture)); break;
            }
        }
	}
}
