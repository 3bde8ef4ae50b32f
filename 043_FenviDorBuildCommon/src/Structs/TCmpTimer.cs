/*
 * Reads a TIMER component record into the StructNode in a fixed order. A flag word comes first,
 * then the cycle length and delay count as signed 32-bit values. After them come the trigger, end
 * condition, operation group, two notification groups and sound blocks, read through
 * ReadRelativeData. Each block takes the next currentId, so the read order sets both the stream
 * position and the child index. Only a top-level read adds the per-bit explanation of the flag.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 2.3.2.12构件-TIMER构件
    /// </summary>
    public partial class TCmpTimer : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context,
                                                string parentId)
        {
            var currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            #region _flag

            var flag =
            reader.ReadUInt32(node, "_flag", "_flag",
                              "//bit0(使用高速定时器)\r\n", null, parentId);

            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flag);
            }

            #endregion

            #region 执行周期

            // Per the field text, _cycle = 10 means 1 s, or 0.1 s when bit0 selects the high-speed
            // timer.
            reader.ReadInt32(node, "_cycle", "执行周期", "执行周期(单位0.1S，高速定时单位为0.01S)", parentId, false);
            #endregion

            #region 延迟执行的周期

            // Per its label, 0 means no delay, and 3 delays execution by three cycles.
            reader.ReadInt32(node, "_nDelays", "延迟执行的周期数", "延迟执行的周期数(0表示不延迟)", parentId, false);

            #endregion

            #region 触发条件

            reader.ReadRelativeData(StartReadPosition, node, context,
                                             () => new CondTrig(), "_trig", "触发条件", "->CondTrig", "触发条件", null, parentId, currentId++);
            #endregion


            #region 结束条件
            reader.ReadRelativeData(StartReadPosition, node, context,
                                             () => new EndCond(), "_end", "结束条件", "->EndCond", "结束条件", null, parentId, currentId++);
            #endregion

            #region 执行操作
            reader.ReadRelativeData(StartReadPosition, node, context,
                                             () => new OperGrps(), "_ops", "执行操作", "->OperGrps", "执行操作", null, parentId, currentId++);
            #endregion

            #region 操作前通知
            // _notify[0] and _notify[1] are read as two separate OperGrps blocks, the
            // before-operation group first and then the after-operation group.
            reader.ReadRelativeData(StartReadPosition, node, context,
                                             () => new OperGrps(), "_notify[0]", "操作前通知", "->OperGrps[]", "操作前通知", null, parentId, currentId++);
            #endregion

            #region 操作后通知
            reader.ReadRelativeData(StartReadPosition, node, context,
                                             () => new OperGrps(), "_notify[1]", "操作后通知", "->OperGrps[]", "操作后通知", null, parentId, currentId++);
            #endregion

            #region 播放声音

            // Per its label, a zero here means no sound is used.
            reader.ReadRelativeData(StartReadPosition, node, context,
                                             () => new SndInf(), "_snd", "播放声音", "->SndInf", "播放声音(填零表示不使用)", null, parentId, currentId++);
            #endregion

        }

        /// <summary>
        /// Builds the flag's Explanation from its GetHexStr text and the state of bit0 only,
        /// leaving all other bits undescribed.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new System.Text.StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag & 0x01) == 0x01 ? "bit0(使用高速定时器):ON" : "bit0(使用高速定时器):OFF");
            fieldItem.Explanation = sb.ToString();
        }
    }
}
