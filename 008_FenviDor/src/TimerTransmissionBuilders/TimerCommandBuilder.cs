/*
 * Builds a TCmpTimer from a data-transmission item model by reading its trigger-and-break
 * settings, its transmission settings and its notice settings. The trigger-and-break info is read
 * once and shared by the flag, cycle, delay, start and stop conditions and the main operation
 * group. The main operations come from OperGroupFactory, the start and stop conditions from
 * TimerPartConditionBuilder, and the two notice groups from NoticeOperationMapper. Those notice
 * groups are stored at indexes 0 and 1 of the timer's notify array.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using NoticeOperationBuilders;
using OperGroupBuilders;
using TimerPartHelpers;

namespace TimerTransmissionBuilders
{
    internal static class TimerCommandBuilder
    {
        /// <summary>
        /// TimerTriggerAndBreak情報
        /// </summary>
        /// <param name="target"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static TCmpTimer BuildTimerCommand(this object target, object context)
        {
            // The notify writes below go through GetNotify, which needs _notify to hold an
            // object[] with at least two elements; otherwise the cast or the indexing throws.
            var timer = new TCmpTimer();
            // If TriggerAndBreakInfo is null, the getters below return false and 0, so no flag bit
            // is set, the cycle is 0 and no delay count is assigned.
            var triggerAndBreakInfo = target.GetTriggerAndBreakInfo();

            // Only bit 0 is set, and the OR keeps any bits already present; a flag of 4, for
            // example, becomes 5.
            if (triggerAndBreakInfo.IsHighSpeedTimerEnabled())
                timer._flag |= 1u;

            // The cycle is assigned whether or not a delay is enabled.
            timer._cycle = triggerAndBreakInfo.GetExecutionCycle();

            // _nDelays is assigned only when delay is enabled; otherwise it keeps whatever value
            // the new TCmpTimer started with.
            if (triggerAndBreakInfo.IsDelayEnabled())
                timer._nDelays = triggerAndBreakInfo.GetDelayExecutionCycle();

            // Both conditions are built from the trigger-and-break info rather than from the item,
            // and both use the same context.
            timer._trig = (CondTrig)ConvertCondTrig(triggerAndBreakInfo, context);
            timer._end = (EndCond)ConvertEndCond(triggerAndBreakInfo, context);
            // The main group holds one operation built from the transmission set info together
            // with the trigger-and-break info.
            timer._ops = BuildOperGroup(target.GetDataTransmissionSetInfo(), triggerAndBreakInfo, context);
            ((object[])GetNotify(timer))[0] = BuildBeforeNoticeGroup(target.GetDataTransmissionNoticeInfo(), context);
            ((object[])GetNotify(timer))[1] = BuildAfterNoticeGroup(target.GetDataTransmissionNoticeInfo(), context);
            return timer;
        }

        /// <summary>
        /// 10ms精度フラグ有無
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static bool IsHighSpeedTimerEnabled(this object target)
        {
            if (target == null)
                return default;
            return ((TimerTriggerAndBreakModel)target).EnableHighSpeedTimer;
        }

        /// <summary>
        /// サイクル数
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static int GetExecutionCycle(this object target)
        {
            if (target == null)
                return default;
            return ((TimerTriggerAndBreakModel)target).ExecutionCycle;
        }

        /// <summary>
        /// ディレイ有無
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static bool IsDelayEnabled(this object target)
        {
            if (target == null)
                return default;
            return ((TimerTriggerAndBreakModel)target).IsDelay;
        }

        /// <summary>
        /// ディレイ回数
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static int GetDelayExecutionCycle(this object target)
        {
            if (target == null)
                return default;
            return ((TimerTriggerAndBreakModel)target).DelayExecutionCycle;
        }

        /// <summary>
        /// トリガブレーク時動作情報
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static object GetTriggerAndBreakInfo(this object target) =>
            ((DataTransmissionItemModel)target).TriggerAndBreakInfo;

        /// <summary>
        /// 起動条件解析
        /// </summary>
        /// <param name="target"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        private static object ConvertCondTrig(object target, object context)
        {
            // Returns object; BuildTimerCommand casts the result to CondTrig.
            return TimerPartConditionBuilder.BuildTriggerCondition(target, context);
        }

        /// <summary>
        /// 停止条件解析
        /// </summary>
        /// <param name="target"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        private static object ConvertEndCond(object target, object context)
        {
            // Returns object; BuildTimerCommand casts the result to EndCond.
            return TimerPartConditionBuilder.BuildCloseCondition(target, context);
        }

        /// <summary>
        /// OPER解析
        /// </summary>
        /// <param name="target"></param>
        /// <param name="triggerAndBreakInfo"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        private static OperGrps BuildOperGroup(object target, object triggerAndBreakInfo, object context)
        {
            return OperGroupFactory.BuildTripleOperGroup(target, triggerAndBreakInfo, context);
        }

        /// <summary>
        /// 転送設定情報
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static object GetDataTransmissionSetInfo(this object target) =>
            ((DataTransmissionItemModel)target).DataTransmissionSetInfo;

        /// <summary>
        /// 通知情報
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static object GetNotify(this object target) =>
            ((TCmpTimer)target)._notify;

        /// <summary>
        /// 通知設定情報
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static object GetDataTransmissionNoticeInfo(this object target) =>
            ((DataTransmissionItemModel)target).DataTransmissionNoticeInfo;

        /// <summary>
        /// 通知情報解析 通知前
        /// </summary>
        /// <param name="target"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        private static OperGrps BuildBeforeNoticeGroup(object target, object context)
        {
            // The notice info passed here may be null, in which case the mapper returns an empty
            // group.
            return NoticeOperationMapper.BuildBeforeNoticeGroupOps(target, context);
        }

        /// <summary>
        /// 通知情報解析 通知後
        /// </summary>
        /// <param name="target"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        private static OperGrps BuildAfterNoticeGroup(object target, object context)
        {
            return NoticeOperationMapper.BuildAfterNoticeGroupOps(target, context);
        }
    }
}
