/*
 * Builds a TimerRuntimeConfig from an item that must be a TimerItemModel, plus a second object b
 * that is only passed on to the evaluator and resolver calls. ToRuntimeConfig is the entry point,
 * and each helper casts its argument to a model type and returns one property or one delegated
 * call. The trigger-and-break info is fetched again from the item for each field, and the function
 * info supplies the last two fields.
 */
#pragma warning disable

namespace TimerPartConversion
{
    using System.Runtime.CompilerServices;
    
    internal static class TimerPartMapper
    {
        /// <summary>
        /// NoInlining stops the JIT from folding this method into its callers, as on every method
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static global::TimerRuntimeConfig ToRuntimeConfig(
        this object a, object b)
        {
            global::TimerRuntimeConfig v = new global::TimerRuntimeConfig();
            
            // When the high-speed flag is set, bit 0 is ORed into nToAfjMdcP, which leaves any
            // other bits unchanged. When the flag is clear, the field keeps the value a new
            // TimerRuntimeConfig starts with.
            if (IsHighSpeedTimerEnabled(GetTriggerAndBreakInfo(a)))
            {
                v.nToAfjMdcP = v.nToAfjMdcP | (uint)1;
            }
            
            // ExecutionCycle is copied on every call, whatever the delay flag says.
            v.jedA27QLPm = GetExecutionCycle(GetTriggerAndBreakInfo(a));
            
            // uvGAdVDLEW is set only when IsDelay is true. Otherwise it keeps the value the
            // constructor gives it, not DelayExecutionCycle.
            if (IsDelayEnabled(GetTriggerAndBreakInfo(a)))
            {
                v.uvGAdVDLEW = GetDelayExecutionCycle(GetTriggerAndBreakInfo(a));
            }
            
            // The same trigger-and-break info goes to two OperandEvaluator calls, each with
            // context b, and their results are stored as object.
            v.B0oA5AX4nW = EvaluateTriggerValue(GetTriggerAndBreakInfo(a), b);
            v.QM6AKJZp29 = EvaluateBreakValue(GetTriggerAndBreakInfo(a), b);
            v.mFGAzF4aJp = ResolveFunctionValue(GetTimerFunctionInfo(a), b);
            v.eu5P4J44eV = ResolveFunctionResult(GetTimerFunctionInfo(a), b);
            
            return v;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTriggerAndBreakInfo(object a)
        {
            // Any argument that is not a TimerItemModel throws InvalidCastException here and
            // aborts ToRuntimeConfig.
            return ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TimerItemModel)a).TimerTriggerAndBreakInfo;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsHighSpeedTimerEnabled(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel)a).EnableHighSpeedTimer;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetExecutionCycle(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel)a).ExecutionCycle;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsDelayEnabled(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel)a).IsDelay;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDelayExecutionCycle(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel)a).DelayExecutionCycle;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object EvaluateTriggerValue(object a, object b)
        {
            return global::OperandEvaluator.Fv6oQyKFcf(a, b);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object EvaluateBreakValue(object a, object b)
        {
            return global::OperandEvaluator.WIAoo5sgy7(a, b);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTimerFunctionInfo(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TimerItemModel)a).TimerFunctionInfo;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveFunctionValue(object a, object b)
        {
            return global::FunctionResolver.rHSoxYBJlN(a, b);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveFunctionResult(object a, object b)
        {
            return global::FunctionResolver.YMwosFpFnV(a, b);
        }
    }
}
