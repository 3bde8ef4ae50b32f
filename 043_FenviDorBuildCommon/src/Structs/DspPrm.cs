/*
 * Parses a display-parameter record from a BinaryReader into the StructNode tree. It reads a flag
 * word, a loop period and a gallery id in place, then three child structures that are found by
 * offsets from the record's start. An empty parentId marks a top-level read: base setup runs, the
 * flag gets a decoded explanation, and the gallery id goes to SearchHelper. A nested read only
 * captures the start position, so the offsets resolve against this record.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class DspPrm : StructBase
    {        






        #region impl IStructBase
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Only the relative reads increment seq, so _state, _error and _scroll are numbered 0,
            // 1 and 2 in read order.
            int seq = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // The position has to be taken before the flag is read, because every
                // ReadRelativeData below resolves its offset from StartReadPosition.
                StartReadPosition = reader.BaseStream.Position;
            }

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "//bit0~2(显示模式)-( 0-普通,1-寄存器控制,2-自动循环,3-对应值)\r\n//bit8~10(非法输入)-(0-无操作,1-显示错误状态,2-保持当前状态)\r\n//bit11(错误通知)\r\n//bit12(走马灯)\r\n", null, parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                // The decoded explanation is attached only when the record is read at top level.
                ExplanFlag(flagItem);
            }

            // The period is in hundreds of milliseconds, so a stored value of 10 means one second.
            reader.ReadUInt32(node, "_loopTm", "循环周期", "循环周期(单位百毫秒)", null, parentId);

            var gidItem = reader.ReadUInt32(node, "_gId", "图库ID号", "图库ID号(位图,向量图)", null, parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                SearchHelper.InitSearchGalleryInfo(gidItem);
            }

            // These three relative reads follow the record's field order, and seq ties each child
            // to its slot.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new StateItmOffsTab(), "_state", "_state", "->StateItmOffsTab", null, null, parentId, seq++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_error", "错误通知", "->Var", "错误通知", null, parentId, seq++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new ScrollInf(), "_scroll", "走马灯", "->ScrollInf", "走马灯", null, parentId, seq++);
        }

        /// <summary>
        /// Builds multi-line text: the flag in hex, then the display mode, invalid-input handling,
        /// error notice and marquee bits. For example, 0x1802 gives mode 2 (auto loop), bits 8-10 =
        /// 0x18 &amp; 7 = 0 (no action), and bit11 and bit12 both ON.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;

            var explan = new System.Text.StringBuilder();
            explan.Append("flag:");
            explan.AppendLine(flag.GetHexStr());

            ExplanShowMode(explan, flag);

            ExplanWrongInput(explan, flag);

            explan.AppendLine((flag >> 11 & 0x1) == 1 ? "bit11(错误通知):ON" : "bit11(错误通知):OFF");

            explan.AppendLine((flag >> 12 & 0x1) == 1 ? "bit12(走马灯):ON" : "bit12(走马灯):OFF");

            fieldItem.Explanation = explan.ToString();
        }

        private static void ExplanWrongInput(System.Text.StringBuilder sb, uint flag)
        {
            // Shift binds tighter than &, so this is (flag >> 8) & 7, which ranges from 0 to 7.
            // Values 3 to 7 reach the default branch, which prints the raw number.
            var bit810 = flag >> 8 & 0x7;
            switch (bit810)
            {
                case 0:
                    sb.AppendLine("bit8~10(非法输入):0-无操作");
                    break;
                case 1:
                    sb.AppendLine("bit8~10(非法输入):1-显示错误状态");
                    break;
                case 2:
                    sb.AppendLine("bit8~10(非法输入):2-保持当前状态");
                    break;
                default:
                    sb.AppendLine("bit8~10(非法输入):数据异常:" + bit810);
                    break;
            }
        }

        private static void ExplanShowMode(System.Text.StringBuilder sb, uint flag)
        {
            // The low three bits give 0 to 7. Only 0 to 3 have names, so 4 to 7 are reported as
            // abnormal along with their value.
            var bit02 = flag & 0x7;
            switch (bit02)
            {
                case 0:
                    sb.AppendLine("bit0~2(显示模式):0-普通(普通表示无指示灯功能)");
                    break;
                case 1:
                    sb.AppendLine("bit0~2(显示模式):1-寄存器控制");
                    break;
                case 2:
                    sb.AppendLine("bit0~2(显示模式):2-自动循环");
                    break;
                case 3:
                    sb.AppendLine("bit0~2(显示模式):3-对应值");
                    break;
                default:
                    sb.AppendLine("bit0~2(显示模式):数据异常:" + bit02);
                    break;
            }
        }

        #endregion
    }
}
