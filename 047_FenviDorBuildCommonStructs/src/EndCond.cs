/*
 * Reads an end-condition record: a flag whose low four bits choose the end type, a relative link
 * to the CondTrig that ends it, and a relative Var for the repeat count. ExplanFlag decodes the
 * end type and stores the text on the flag item.
 */
using FenviDor.Build.Common;
using System.IO;
using WindowsFormsApplication1.Structs.Basic;
using System.Text;
namespace FenviDor.Build.Common.Structs
{
    class EndCond:StructBase
    {
        /// <summary>
        /// 标记
        /// </summary>
        public uint _flag;
        /// <summary>
        /// 结束条件
        /// </summary>
        public CondTrig _trig;
        /// <summary>
        /// 重复次数
        /// </summary>
        public Var _nReps;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag", nameof(_flag), "//bit0~3(结束类型)-(0-窗口关闭时停止,1-触发条件不满足,2-到达指定次数,3-条件判断)\r\n"));
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "结束条件", "->CondTrig", "结束条件");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_nReps", "重复次数", "->Var", "重复次数");
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // Only bits 0 to 3 are decoded, and higher bits appear only in the hex line. Flag 0x2
            // prints 到达指定次数, while 0x7 prints the anomaly line with 7.
            var tp = flag & 0xF;
            switch (tp)
            {
                case 0:
                    sb.AppendLine("bit0~3(结束类型):0-窗口关闭时停止");
                    break;
                case 1:
                    sb.AppendLine("bit0~3(结束类型):1-触发条件不满足");
                    break;
                case 2:
                    sb.AppendLine("bit0~3(结束类型):2-到达指定次数");
                    break;
                case 3:
                    sb.AppendLine("bit0~3(结束类型):3-条件判断");
                    break;
                default:
                    sb.AppendLine("bit0~3(结束类型)数据异常:" + tp);
                    break;
            }
            fieldItem.Explanation = sb.ToString();
        }
    }
}
