/*
 * Reads a word-switch component: the relative link to the shared button data, the _swFlg word,
 * then the relative read and write address variables. ExplanFlag builds the flag's Explanation
 * from the hex value, the no-cycle bit 12, the switch function in bits 16 to 18 through ExplanSw,
 * and the action ID in bits 20 to 23 through ExplanAction.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class TCmpWordSw : StructBase
    {
        public TCmpButton
            _button;

        public uint
            _swFlg; //bit12(不循环)//bit16~18(切换功能)-(0-加,1-减,)//bit20~23(动作ID)-( 0x1-按下,0x2-弹起)

        public Var _read;

        public Var _write;


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpButton(), "_button", "按钮基础数据",
                "->TCmpButton", "按钮基础数据");
            ExplanFlag(reader.ReadUInt32(node, "_swFlg",
                "_swFlg", "//bit12(不循环)\r\n//bit16~18(切换功能)-(0-加,1-减,)\r\n//bit20~23(动作ID)-( 0x1-按下,0x2-弹起)\r\n")); //bit12(不循环)//bit16~18(切换功能)-(0-加,1-减,)//bit20~23(动作ID)-( 0x1-按下,0x2-弹起)
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_read", "读地址", "->Var",
                "读地址");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_write", "写地址", "->Var",
                "写地址");
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var num = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(num.GetHexStr());
            sb.AppendLine((((num >> 12) & 1u) == 1u) ? "bit12(不循环):ON" : "bit12(不循环):OFF");
            ExplanSw(sb, num);
            ExplanAction(sb, num);
            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Masks four bits to a value from 0 to 15. Only 1 (press) and 2 (release) are named, so 0
        /// also prints as abnormal. Example: 0x00211000 gives bit 12 ON, function 1 (subtract) and
        /// action 2 (release).
        /// </summary>
        private static void ExplanAction(StringBuilder sb, uint flag)
        {
            var num = (flag >> 20) & 15u;
            switch (num)
            {
                case 1u:
                    sb.AppendLine("bit20~23(动作ID):0x1-按下");
                    break;
                case 2u:
                    sb.AppendLine("bit20~23(动作ID):0x2-弹起");
                    break;
                default:
                    sb.AppendLine("bit20~23(动作ID)数据异常:" + num);
                    break;
            }
        }

        /// <summary>
        /// Masks three bits to a value from 0 to 7: 0 is add, 1 is subtract, and 2 to 7 print the
        /// abnormal line with the number.
        /// </summary>
        private static void ExplanSw(StringBuilder sb, uint flag)
        {
            var num = (flag >> 16) & 7u;
            switch (num)
            {
                case 0u:
                    sb.AppendLine("bit16~18(切换功能):0-加");
                    break;
                case 1u:
                    sb.AppendLine("bit16~18(切换功能):1-减");
                    break;
                default:
                    sb.AppendLine("bit16~18(切换功能)数据异常:" + num);
                    break;
            }
        }
    }
}
