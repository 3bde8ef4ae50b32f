/*
 * Reads one logic term, CondLogic. It makes the base call, sets a description of the expression
 * form, reads a 32-bit flag, then reads three Var references _x, _a and _b relative to
 * StartReadPosition. CondLogicOffsTab supplies the label and factory, which is how CondCtrl and
 * CondTrig reference tables of these terms through their _logic fields. The flag packs the group
 * operator GOP (used between terms), the operator OP between the term's two comparisons, and the
 * comparison codes Cond_a and Cond_b. ExplainFlag writes one line for each.
 */
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// CondLogic结构体的偏移表
    /// </summary>
    internal class CondLogicOffsTab : ObjectOffsetTab<CondLogic>
    {
        protected override string GetTypeName()
        {
            return "->CondLogic";
        }

        /// <summary>
        /// Returns a new CondLogic for every entry of the table.
        /// </summary>
        protected override CondLogic CreateObject()
        {
            return new CondLogic();
        }
    }

    /// <summary>
    /// CondLogic结构体
    /// </summary>
    class CondLogic : StructBase
    {
        #region Fields
        public uint _flag;

        public Var _x;

        public Var _a;

        public Var _b;
        #endregion

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            #region _flag,_x,_a,_b
            node.Description = "//【注1】逻辑表达式:_x(Cond_a)_a (OP) _x(Cond_b)_b。\r\n//【注2】_x为位地址时,OFF用_x(==)0表示,ON用_x(==)1表示。\r\n//【注3】总选择符GOP用于多行逻辑表达式的计算,如:\r\n(_x1(Cond_a1)_a1(OP1)_x1(Cond_b1)_b1)(GOP1)(_x2(Cond_a2)_a2(OP2) _x2(Cond_b2)_b2)\r\n//【注4】当_x为字地址且条件为位时，条件符设为7-ON或8-OFF，_a设为目标位。\r\n如 Cond_a设为7-ON，_a设为9。\r\n";
            // The flag must be read before the three references, matching the layout. Bits 0–1 and
            // 16 and up are not decoded.
            ExplainFlag(reader.ReadUInt32(node, "_flag", "_flag", "//bit2~4(总选择符GOP)-(0-无,1-与,2-或)\r\n//bit5~7(选择符OP)-(0-无,1-与,2-或)\r\n//bit8~11(条件符Cond_a)- (0-无,1-<,2-<=,3->,4->=,5-==,6-!=,7-ON,8-OFF)//120108:\r\n//bit12~15(条件符Cond_b)-(定义同上)"));
            // _x, _a and _b are read in on-disk order, each resolved relative to the struct start.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_x", "变量x", "->Var");
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_a", "变量a", "->Var");
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_b", "变量b", "->Var");
            #endregion
        }

        #region else
        /// <summary>
        /// Writes the hex line, then GOP, OP, Cond_a and Cond_b in bit order. Example: 0x2524 gives
        /// GOP 1 (and), OP 1 (and), Cond_a 5 (==) and Cond_b 2 (&lt;=).
        /// </summary>
        private void ExplainFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;

            var stringBuilder = new StringBuilder();
            stringBuilder.Append("flag:");
            stringBuilder.AppendLine(flag.GetHexStr());

            ExplainGop(stringBuilder, flag);
            ExplainOp(stringBuilder, flag);
            ExplainCondA(stringBuilder, flag);
            ExplainCondB(stringBuilder, flag);

            flagItem.Explanation = stringBuilder.ToString();
        }

        /// <summary>
        /// GOP is bits 2–4, values 0–7. Only 0–2 are named, and 3–7 get an anomaly line with the
        /// value.
        /// </summary>
        private static void ExplainGop(StringBuilder sb, uint flag)
        {
            switch (flag >> 2 & 0x07)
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
                    sb.AppendLine("bit2~4(总选择符GOP):数据异常" + (flag >> 2 & 0x07));
                    break;
            }
        }

        /// <summary>
        /// OP is bits 5–7, decoded the same way as GOP.
        /// </summary>
        private static void ExplainOp(StringBuilder sb, uint flag)
        {
            switch (flag >> 5 & 0x07)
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
                    sb.AppendLine("bit5~7(选择符OP):数据异常" + (flag >> 5 & 0x07));
                    break;
            }
        }

        /// <summary>
        /// Cond_a is the 4-bit field in bits 8–11. Values 0–8 are named and 9–15 are reported as an
        /// anomaly.
        /// </summary>
        private static void ExplainCondA(StringBuilder sb, uint flag)
        {
            switch (flag >> 8 & 0x0F)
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
                    sb.AppendLine("bit8~11(条件符Cond_a):数据异常" + (flag >> 8 & 0x0F));
                    break;
            }
        }

        /// <summary>
        /// Same codes as Cond_a, but from bits 12–15. Append is used because this is the last line
        /// of the explanation.
        /// </summary>
        private static void ExplainCondB(StringBuilder sb, uint flag)
        {
            switch (flag >> 12 & 0x0F)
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
                    sb.Append("bit12~15(条件符Cond_b):数据异常" + (flag >> 12 & 0x0F));
                    break;
            }
        }
        #endregion
    }
}
