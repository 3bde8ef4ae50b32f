/*
 * Reads a CondTrig record: a 32-bit _flag, then a relative Var reference _x and a relative
 * reference _logic to a CondLogicOffsTab, whose entries are read as CondLogic records. A top-level
 * read (empty parentId) sets up the base node and description and explains the flag. A nested read
 * records its start position as the base for the relative references. ExplanFlag writes the hex
 * value, then the trigger condition, the bit trigger mode and the auto-reset bit, in that order.
 */
using System;
using System.IO;
using System.Text;
using FenviDor.Spy.Common.Util;


namespace FenviDor.Build.Common.Structs
{
    public partial class CondTrig : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "触发条件(切换窗口功能，属于字触发(值变化触发))";
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag",
                "//bit0~3(触发条件)-(0-位改变,1-字改变,2-条件判断,3-窗口打开,4-窗口关闭) \r\n"
                + "//bit4~5(位触发方式)-(0-无,1-OFF->ON,2-ON->OFF,3- OFF<->ON)\r\n"
                + "//bit7(自动复位)\r\n", null, parentId);
            if (string.IsNullOrEmpty(parentId))
                ExplanFlag(flagItem);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_x", "变量x", "->Var", "变量x(位改变或字改变方式时有效)", null, parentId, currentId++);
            // _logic points to an offset table of CondLogic entries instead of to a single
            // CondLogic.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondLogicOffsTab(), "_logic", "条件逻辑", "->CondLogicOffsTab", null, null, parentId, currentId++);
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            ExplanCond(sb, flag);
            ExplanMode(sb, flag);
            // Bit 7 is tested on its own and bit 6 is not decoded. For flag 0x92 this line reads
            // ON, after a condition of 2 and a mode of 1.
            sb.Append(((flag >> 7) & 1) == 1 ? "bit7(自动复位):ON" : "bit7(自动复位):OFF");
            fieldItem.Explanation = sb.ToString();
        }

        private static void ExplanMode(StringBuilder sb, uint flag)
        {
            // Only two bits are masked, so mode is always 0 to 3 and each value has its own case.
            var mode = (flag >> 4) & 3;
            switch (mode)
            {
                case 0: //0-无
                    sb.AppendLine("bit4~5(位触发方式):0-无");
                    break;
                case 1: //1-OFF->ON
                    sb.AppendLine("bit4~5(位触发方式):1-OFF->ON");
                    break;
                case 2://2-ON->OFF
                    sb.AppendLine("bit4~5(位触发方式):2-ON->OFF");
                    break;
                case 3://3-OFF<->ON
                    sb.AppendLine("bit4~5(位触发方式):3- OFF<->ON");
                    break;
                default:
                    sb.AppendLine("bit4~5(位触发方式)数据异常:" + mode);
                    break;
            }
        }

        private static void ExplanCond(StringBuilder sb, uint flag)
        {
            // The low four bits give 0 to 15. Values 0 to 4 are named and 5 to 15 are reported as
            // abnormal with the raw value appended.
            var cond = flag & 0xF;
            switch (cond)
            {
                case 0:// "0-位改变",
                    sb.AppendLine("bit0~3(触发条件):0-位改变");
                    break;
                case 1:// "1-字改变",
                    sb.AppendLine("bit0~3(触发条件):1-字改变");
                    break;
                case 2:// "2-条件判断",
                    sb.AppendLine("bit0~3(触发条件):2-条件判断");
                    break;
                case 3:// "3-窗口打开",
                    sb.AppendLine("bit0~3(触发条件):3-窗口打开");
                    break;
                case 4:// "4-窗口关闭"
                    sb.AppendLine("bit0~3(触发条件):4-窗口关闭");
                    break;
                default:
                    sb.AppendLine("bit0~3(触发条件)数据异常:" + cond);
                    break;
            }
        }
    }
}
