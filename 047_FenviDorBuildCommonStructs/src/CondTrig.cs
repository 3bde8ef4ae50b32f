/*
 * Reads a trigger condition. It makes the base call, sets a description, reads and explains a
 * 32-bit flag, then reads a Var _x and a CondLogicOffsTab reference, both relative to
 * StartReadPosition. The flag's low nibble picks the trigger kind, bits 4–5 the bit-edge mode and
 * bit 7 auto-reset. Per its label, _x applies to bit- and word-change triggers, while _logic holds
 * the condition terms.
 */
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// CondTrig
    /// </summary>
    class CondTrig : StructBase
    {
        public uint _flag;
        public Var _x;
        public CondLogicOffsTab _logic;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "触发条件(切换窗口功能，属于字触发(值变化触发))";

            // The flag, _x and _logic are read in on-disk order.
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", "//bit0~3(触发条件)-(0-位改变,1-字改变,2-条件判断,3-窗口打开,4-窗口关闭) \r\n//bit4~5(位触发方式)-(0-无,1-OFF->ON,2-ON->OFF,3- OFF<->ON)\r\n//bit7(自动复位)\r\n"));
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_x", "变量x", "->Var", "变量x(位改变或字改变方式时有效)");
            // This is the same table type that CondCtrl reads for its _logic.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new CondLogicOffsTab(), "_logic", "条件逻辑", "->CondLogicOffsTab");
        }

        #region 说明
        /// <summary>
        /// Example: flag 0x92 gives trigger 2 (condition check), mode (0x92&gt;&gt;4)&amp;3 = 1
        /// (OFF-&gt;ON) and bit 7 ON. Bit 6 is not reported.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var fieldValue = fieldItem.Value;

            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(fieldValue.GetHexStr());

            ExplanCond(sb, fieldValue);
            ExplanMode(sb, fieldValue);

            sb.Append(((fieldValue >> 7 & 1) == 1) ? "bit7(自动复位):ON" : "bit7(自动复位):OFF");

            fieldItem.Explanation = sb.ToString();
        }

        private static void ExplanMode(StringBuilder sb, uint fieldValue)
        {
            // A 2-bit field, so the four cases below name every value it can take.
            var mode = fieldValue >> 4 & 0x03;
            switch (mode)
            {
                case 0:
                    sb.AppendLine("bit4~5(位触发方式):0-无");
                    break;
                case 1:
                    sb.AppendLine("bit4~5(位触发方式):1-OFF->ON");
                    break;
                case 2:
                    sb.AppendLine("bit4~5(位触发方式):2-ON->OFF");
                    break;
                case 3:
                    sb.AppendLine("bit4~5(位触发方式):3- OFF<->ON");
                    break;
                default:
                    sb.AppendLine("bit4~5(位触发方式)数据异常:" + mode);
                    break;
            }
        }

        private static void ExplanCond(StringBuilder sb, uint fieldValue)
        {
            // Low nibble, values 0–15. Only 0–4 are named, and 5–15 produce an anomaly line.
            var cond = fieldValue & 0x0F;
            switch (cond)
            {
                case 0:
                    sb.AppendLine("bit0~3(触发条件):0-位改变");
                    break;
                case 1:
                    sb.AppendLine("bit0~3(触发条件):1-字改变");
                    break;
                case 2:
                    sb.AppendLine("bit0~3(触发条件):2-条件判断");
                    break;
                case 3:
                    sb.AppendLine("bit0~3(触发条件):3-窗口打开");
                    break;
                case 4:
                    sb.AppendLine("bit0~3(触发条件):4-窗口关闭");
                    break;
                default:
                    sb.AppendLine("bit0~3(触发条件)数据异常:" + cond);
                    break;
            }
        }
        #endregion
    }
}
