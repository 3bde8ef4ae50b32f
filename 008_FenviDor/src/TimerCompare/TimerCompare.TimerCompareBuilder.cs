/*
 * Turns a timer item model into a TCmpTimer record. Trigger and end conditions come from
 * TimerTriggerBuilder, and the operation group and audio info come from the TimerFunctionInfo
 * extension methods. The cycle, the optional delay count and the high-speed flag are then copied
 * in.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using TimerOperations;
using TimerPartBuilders;

namespace TimerCompare
{
    internal static class TimerCompareBuilder
    {
        /// <summary>
        /// タイマ-コンポーネントを取得します
        /// </summary>
        /// <param name="timer">対象タイマ</param>
        /// <returns>タイマ-コンポーネント</returns>
        public static TCmpTimer BuildCompareTimer(this TimerItemModel timer, BuildContexts.BuildContext project)
        {
            var currentTimer = new TCmpTimer();

            currentTimer._trig = TimerTriggerBuilder.BuildTriggerCondition(timer.TimerTriggerAndBreakInfo, project);
            currentTimer._end = TimerTriggerBuilder.BuildEndCondition(timer.TimerTriggerAndBreakInfo, project);
            currentTimer._ops = timer.TimerFunctionInfo.BuildOperGroups(project);
            currentTimer._snd = timer.TimerFunctionInfo.BuildSendInfo(project);
            currentTimer._cycle = timer.TimerTriggerAndBreakInfo.ExecutionCycle;
            // The delay count is copied only when IsDelay is set; otherwise _nDelays keeps
            // whatever value the new TCmpTimer already holds.
            if (timer.TimerTriggerAndBreakInfo.IsDelay)
            {
                currentTimer._nDelays = timer.TimerTriggerAndBreakInfo.DelayExecutionCycle;
            }

            if (timer.TimerTriggerAndBreakInfo.EnableHighSpeedTimer)
            {
                // Bit 0 of _flag marks a high-speed timer, and the OR keeps any other bits already
                // set.
                currentTimer._flag |= 0x0001;
            }

            return currentTimer;
        }
    }
}
