/*
 * Converts a timer item model into a TimerItemState. The TimerTriggerAndBreakModel supplies the
 * high-speed flag, the execution cycle and the optional delay cycle. The trigger and close records
 * are built by TimerPartMapper, and the two function values by TimerFunctionResolver, with the
 * same context passed to both. Helpers cast their object arguments to TimerItemModel or
 * TimerTriggerAndBreakModel, so other types throw InvalidCastException.
 */
using CJZMN8Y62n4gGWnZ3pT;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using TimerPartSupport;
using xWPk6aeW0oN0TMXp6sf;

namespace TimerPartMapping
{
    internal static class TimerItemMapper
    {
        /// <summary>
        /// Models to data model(s) conversion.
        /// </summary>
        /// <returns>Conversion result</returns>
        public static TimerItemState ToTimerItemState(this object item, object context)
        {
            TimerItemState c = new TimerItemState();
            if (IsHighSpeedEnabled(GetTriggerAndBreakInfo(item)))
            {
                // The OR sets the lowest bit and leaves every other bit of the field as it was.
                // For example, 0 becomes 1 and 4 becomes 5.
                c.ncUvqx6pH6 |= 1u;
            }
            c.P1bvUZaLXO = GetExecutionCycle(GetTriggerAndBreakInfo(item));
            if (IsDelay(GetTriggerAndBreakInfo(item)))
            {
                // When IsDelay is false the delay cycle is not copied, and VNEv0W0QL4 keeps the
                // value a new TimerItemState starts with.
                c.VNEv0W0QL4 = GetDelayExecutionCycle(GetTriggerAndBreakInfo(item));
            }
            // BdZvwbnH6P gets the trigger record and Xb0vFNgdy2 gets the close record. Both are
            // built from the trigger-and-break sub-model.
            c.BdZvwbnH6P = ResolveValue(GetTriggerAndBreakInfo(item), context);
            c.Xb0vFNgdy2 = ResolveTimerValue(GetTriggerAndBreakInfo(item), context);
            // Both function values come from TimerFunctionInfo, and the context is passed on
            // unchanged.
            c.uMGvEoJH4R = ResolveFunctionInfo(GetTimerFunctionInfo(item), context);
            c.tfIvg7Npgv = ResolveOptionalInfo(GetTimerFunctionInfo(item), context);
            return c;
        }

        internal static object GetTriggerAndBreakInfo(object item)
        {
            return ((TimerItemModel)item).TimerTriggerAndBreakInfo;
        }

        internal static bool IsHighSpeedEnabled(object info)
        {
            return ((TimerTriggerAndBreakModel)info).EnableHighSpeedTimer;
        }

        internal static int GetExecutionCycle(object info)
        {
            return ((TimerTriggerAndBreakModel)info).ExecutionCycle;
        }

        internal static bool IsDelay(object info)
        {
            return ((TimerTriggerAndBreakModel)info).IsDelay;
        }

        internal static int GetDelayExecutionCycle(object info)
        {
            return ((TimerTriggerAndBreakModel)info).DelayExecutionCycle;
        }

        internal static object ResolveValue(object info, object context)
        {
            return TimerPartMapper.BuildTriggerRecord(info, context);
        }

        internal static object ResolveTimerValue(object info, object context)
        {
            return TimerPartMapper.BuildCloseRecord(info, context);
        }

        internal static object GetTimerFunctionInfo(object item)
        {
            return ((TimerItemModel)item).TimerFunctionInfo;
        }

        internal static object ResolveFunctionInfo(object functionInfo, object context)
        {
            return TimerFunctionResolver.EWMqgfVGmf(functionInfo, context);
        }

        internal static object ResolveOptionalInfo(object functionInfo, object context)
        {
            return TimerFunctionResolver.ohsqHM3hri(functionInfo, context);
        }
    }
}
