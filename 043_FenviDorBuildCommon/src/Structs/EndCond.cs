/*
 * Parses an end-condition record: a flag whose low nibble selects how a repeating action ends,
 * then an end-trigger CondTrig and a repeat-count Var, both found by offsets from the record
 * start. Top-level reads run base setup and get a decoded flag. Nested reads capture the start
 * position before any field is read.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    public partial class EndCond : StructBase
    {



        #region impl IStructBase
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int seq = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // This must happen before the flag read, or both relative children would resolve
                // from a base four bytes too far.
                StartReadPosition = reader.BaseStream.Position;
            }

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "//bit0~3(结束类型)-(0-窗口关闭时停止,1-触发条件不满足,2-到达指定次数,3-条件判断)\r\n", null, parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }

            // The trigger comes before the repeat count, giving seq 0 and 1 to match the layout.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "结束条件", "->CondTrig", "结束条件", null, parentId, seq++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_nReps", "重复次数", "->Var", "重复次数", null, parentId, seq++);
        }

        /// <summary>
        /// Appends the flag in hex, then names the end type held in bits 0 to 3.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;

            var explan = new StringBuilder();
            explan.Append("flag:");
            explan.AppendLine(flag.GetHexStr());

            // The mask 0xf keeps only bits 0 to 3. A flag of 0x12 yields 2 (stop after the given
            // count), and bit 4 is ignored. Results from 4 to 15 fall to the default branch.
            var bit03 = flag & 0xf;
            switch (bit03)
            {
                case 0:
                    explan.AppendLine("bit0~3(结束类型):0-窗口关闭时停止");
                    break;
                case 1:
                    explan.AppendLine("bit0~3(结束类型):1-触发条件不满足");
                    break;
                case 2:
                    explan.AppendLine("bit0~3(结束类型):2-到达指定次数");
                    break;
                case 3:
                    explan.AppendLine("bit0~3(结束类型):3-条件判断");
                    break;
                default:
                    explan.AppendLine("bit0~3(结束类型)数据异常:" + bit03);
                    break;
            }

            fieldItem.Explanation = explan.ToString();
        }

        #endregion
    }
}
