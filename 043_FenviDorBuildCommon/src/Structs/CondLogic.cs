/*
 * Reads a CondLogic record from a binary stream into a StructNode tree and, for a top-level
 * record, attaches a readable breakdown of its flag word. GenerateStructNode reads the 32-bit
 * _flag and then three relative Var references _x, _a and _b. ExplainFlag splits the flag into the
 * GOP, OP, Cond_a and Cond_b bit fields by calling the four Explain helpers in bit order, each
 * adding one line. CondLogicOffsTab is an offset table whose entries are created as CondLogic
 * objects, so other records can refer to a list of them.
 */
using System;
using System.IO;
using System.Text;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 条件逻辑(数据更新方式)、
    /// </summary>
    public partial class CondLogic : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // currentId numbers the relative children in read order: each ReadRelativeData call
            // receives it and then increments it, so _x, _a and _b get ids 0, 1 and 2.
            var currentId = 0;
            // An empty or null parentId marks this record as the root of the node being built, and
            // only then are the base node set up, the description attached and the flag explained.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "//【注1】逻辑表达式:_x(Cond_a)_a (OP) _x(Cond_b)_b。\r\n"
                    + "//【注2】_x为位地址时,OFF用_x(==)0表示,ON用_x(==)1表示。\r\n"
                    + "//【注3】总选择符GOP用于多行逻辑表达式的计算,如:\r\n"
                    + "(_x1(Cond_a1)_a1(OP1)_x1(Cond_b1)_b1)(GOP1)(_x2(Cond_a2)_a2(OP2) _x2(Cond_b2)_b2)\r\n"
                    + "//【注4】当_x为字地址且条件为位时，条件符设为7-ON或8-OFF，_a设为目标位。\r\n如 Cond_a设为7-ON，_a设为9。\r\n";
            }
            else
            {
                // A nested record takes the stream position before its flag as its start and
                // passes it as the base position to every ReadRelativeData call below.
                StartReadPosition = reader.BaseStream.Position;
            }

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag",
                "//bit2~4(总选择符GOP)-(0-无,1-与,2-或)\r\n"
                + "//bit5~7(选择符OP)-(0-无,1-与,2-或)\r\n"
                + "//bit8~11(条件符Cond_a)- (0-无,1-<,2-<=,3->,4->=,5-==,6-!=,7-ON,8-OFF)//120108:\r\n"
                + "//bit12~15(条件符Cond_b)-(定义同上)", null, parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplainFlag(flagItem);
            }

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_x", "变量x", "->Var", null, null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_a", "变量a", "->Var", null, null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_b", "变量b", "->Var", null, null, parentId, currentId++);
        }

        /// <summary>
        /// The text is a hex line followed by one line per bit field. For example, flag 0x1524
        /// gives GOP 1, OP 1, Cond_a 5 and Cond_b 1.
        /// </summary>
        private void ExplainFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var flagExp = new StringBuilder();
            flagExp.Append("flag:");
            flagExp.AppendLine(flag.GetHexStr());

            ExplainGop(flagExp, flag);
            ExplainOp(flagExp, flag);
            ExplainCondA(flagExp, flag);
            ExplainCondB(flagExp, flag);

            flagItem.Explanation = flagExp.ToString();
        }

        private static void ExplainGop(StringBuilder sb, uint flag)
        {
            // Bits 2 to 4 form a three-bit field with values 0 to 7. Only 0, 1 and 2 are named,
            // and 3 to 7 fall to the abnormal-data line with the raw number appended; for 0x1524,
            // (0x1524 >> 2) & 7 is 1.
            var gop = (flag >> 2) & 7;
            switch (gop)
            {
                case 0:
                    sb.AppendLine("bit2~4(总选择符GOP):0-无");
                    break;
                case 1:
                    sb.AppendLine("bit2~4(总选择符GOP):1-与");
                    break;
                case 2:
                    sb.AppendLine("bit2~4(总选择符GOP):2-或");
                    break;
                default:
                    sb.AppendLine("bit2~4(总选择符GOP):数据异常" + gop);
                    break;
            }
        }

        private static void ExplainOp(StringBuilder sb, uint flag)
        {
            // Same three-bit layout as GOP, moved to bits 5 to 7: 0x1524 >> 5 is 0xA9, and 0xA9 &
            // 7 is 1.
            var op = (flag >> 5) & 7;
            switch (op)
            {
                case 0:
                    sb.AppendLine("bit5~7(选择符OP):0-无");
                    break;
                case 1:
                    sb.AppendLine("bit5~7(选择符OP):1-与");
                    break;
                case 2:
                    sb.AppendLine("bit5~7(选择符OP):2-或");
                    break;
                default:
                    sb.AppendLine("bit5~7(选择符OP):数据异常" + op);
                    break;
            }
        }

        private static void ExplainCondA(StringBuilder sb, uint flag)
        {
            // This four-bit field holds 0 to 15. Values 0 to 8 are named and 9 to 15 are reported
            // as abnormal; for 0x1524, (0x1524 >> 8) & 0xF is 0x15 & 0xF, which is 5.
            var condA = (flag >> 8) & 0xF;
            switch (condA)
            {
                case 0:
                    sb.AppendLine("bit8~11(条件符Cond_a):0-无");
                    break;
                case 1:
                    sb.AppendLine("bit8~11(条件符Cond_a):1-<");
                    break;
                case 2:
                    sb.AppendLine("bit8~11(条件符Cond_a):2-<=");
                    break;
                case 3:
                    sb.AppendLine("bit8~11(条件符Cond_a):3->");
                    break;
                case 4:
                    sb.AppendLine("bit8~11(条件符Cond_a):4->=");
                    break;
                case 5:
                    sb.AppendLine("bit8~11(条件符Cond_a):5-==");
                    break;
                case 6:
                    sb.AppendLine("bit8~11(条件符Cond_a):6-!=");
                    break;
                case 7:
                    sb.AppendLine("bit8~11(条件符Cond_a):7-ON");
                    break;
                case 8:
                    sb.AppendLine("bit8~11(条件符Cond_a):8-OFF");
                    break;
                default:
                    sb.AppendLine("bit8~11(条件符Cond_a):数据异常" + condA);
                    break;
            }
        }

        private static void ExplainCondB(StringBuilder sb, uint flag)
        {
            // Uses the Cond_a code table on bits 12 to 15. It calls Append rather than AppendLine
            // because its line ends the explanation, so the text has no trailing newline.
            var condB = (flag >> 12) & 0xF;
            switch (condB)
            {
                case 0:
                    sb.Append("bit12~15(条件符Cond_b):0-无");
                    break;
                case 1:
                    sb.Append("bit12~15(条件符Cond_b):1-<");
                    break;
                case 2:
                    sb.Append("bit12~15(条件符Cond_b):2-<=");
                    break;
                case 3:
                    sb.Append("bit12~15(条件符Cond_b):3->");
                    break;
                case 4:
                    sb.Append("bit12~15(条件符Cond_b):4->=");
                    break;
                case 5:
                    sb.Append("bit12~15(条件符Cond_b):5-==");
                    break;
                case 6:
                    sb.Append("bit12~15(条件符Cond_b):6-!=");
                    break;
                case 7:
                    sb.Append("bit12~15(条件符Cond_b):7-ON");
                    break;
                case 8:
                    sb.Append("bit12~15(条件符Cond_b):8-OFF");
                    break;
                default:
                    sb.Append("bit12~15(条件符Cond_b):数据异常" + condB);
                    break;
            }
        }
    }

    public partial class CondLogicOffsTab : ObjectOffsetTab<CondLogic>
    {
        protected override string GetTypeName()
        {
            return "->CondLogic";
        }

        /// <summary>
        /// Every entry of this table is created and read as a CondLogic.
        /// </summary>
        protected override CondLogic CreateObject()
        {
            return new CondLogic();
        }
    }
}
