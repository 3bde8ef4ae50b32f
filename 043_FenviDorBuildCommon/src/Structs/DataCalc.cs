/*
 * Reads a DataCalc record: a 32-bit _flag and two relative Var references _prm[0] and _prm[1],
 * which currentId numbers 0 and 1. For a top-level read, ExplanFlag decodes the flag into the
 * calculation mode in bits 0 to 3, the logic operator in bits 4 to 7 and the shift direction in
 * bits 8 to 11, each written as one line under the hex value. All three fields are decoded
 * whatever the mode is, so a ratio mode still shows an operator and a direction.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    public partial class DataCalc : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "运算";
            }
            else
            {
                // A nested record takes the position before its flag as the base for both _prm
                // references.
                StartReadPosition = reader.BaseStream.Position;
            }

            // Like the other readers, this call passes the parentId, so the flag of a nested
            // DataCalc is labelled under its parent.
            var flagItem = reader.ReadUInt32(node, "_flag", "_flag",
                "//bit0~3(运算方式)-(0-比例,1-缩放,2-逻辑,3-移位)\r\n"
                + "//bit4~7(逻辑运算符)-(0-AND,1-OR,2-XOR)\r\n"
                + "//bit8~11(移位方向)-(0-向左,1-向右)", null, parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }
            // What each parameter means depends on the mode in bits 0 to 3, so each slot's
            // description lists several alternatives.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_prm[0]", "_prm[0]", "->Var[]", "对应比例最小值或增益或逻辑算数或移位数", null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_prm[1]", "_prm[1]", "->Var[]", "比例最大值或偏移量", null, parentId, currentId++);
        }

        /// <summary>
        /// For flag 0x0112 the lines read mode 2, operator 1 and direction 1, because 0x112 &amp;
        /// 0xF is 2, (0x112 &gt;&gt; 4) &amp; 0xF is 1 and (0x112 &gt;&gt; 8) &amp; 0xF is 1.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            ExplanMode(sb, flag);
            ExplanOp(sb, flag);
            ExplanDire(sb, flag);
            fieldItem.Explanation = sb.ToString();
        }

        private static void ExplanDire(StringBuilder sb, uint flag)
        {
            // Only 0 and 1 are named; the other values 2 to 15 of this four-bit field are reported
            // as abnormal.
            var dire = (flag >> 8) & 0xF;
            switch (dire)
            {
                case 0:// "0-向左"
                    sb.AppendLine("bit8~11(移位方向):0-向左");
                    break;
                case 1:// "1-向右"
                    sb.AppendLine("bit8~11(移位方向):1-向右");
                    break;
                default:
                    sb.AppendLine("bit8~11(移位方向)数据异常:" + dire);
                    break;
            }
        }

        private static void ExplanOp(StringBuilder sb, uint flag)
        {
            var op = (flag >> 4) & 0xF;
            switch (op)
            {
                case 0:// "0-and",
                    sb.AppendLine("bit4~7(逻辑运算符):0-AND");
                    break;
                case 1://1    "1-or"
                    sb.AppendLine("bit4~7(逻辑运算符):1-OR");
                    break;
                case 2://2 "2-xor"
                    sb.AppendLine("bit4~7(逻辑运算符):2-XOR");
                    break;
                default:
                    sb.AppendLine("bit4~7(逻辑运算符)数据异常" + op);
                    break;
            }
        }

        private static void ExplanMode(StringBuilder sb, uint flag)
        {
            var mode = flag & 0xF;
            switch (mode)
            {
                case 0://"0-比例",
                    sb.AppendLine("bit0~3(运算方式):0-比例");
                    break;
                case 1:// "1-缩放"
                    sb.AppendLine("bit0~3(运算方式):1-缩放");
                    break;
                case 2://"2-逻辑",
                    sb.AppendLine("bit0~3(运算方式):2-逻辑");
                    break;
                case 3://  "3-移位"
                    sb.AppendLine("bit0~3(运算方式):3-移位");
                    break;
                default:
                    sb.AppendLine("bit0~3(运算方式)数据异常:" + mode);
                    break;
            }
        }
    }
}
