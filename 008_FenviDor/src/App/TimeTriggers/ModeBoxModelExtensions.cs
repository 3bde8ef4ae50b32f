/*
 * Derives sampling and trigger settings from a mode box model that arrives typed as object and is
 * cast to ModeBoxModel in each small accessor. ComputeSampleIntervalMs turns a cyclic model's
 * sample cycle and unit into a single integer interval. CreateTriggerCondition turns a
 * trigger-mode model's condition into a ControlState built by TriggerFactory, choosing the bit or
 * word address by the condition's address type. Each public method first checks DataMode and
 * returns a neutral value (0 or null) for models in the other mode.
 */
using FenviDor.Hmi;
using FenviDor.Hmi.Address;

using System;
using FenviDor.Hmi.Models.TriggerConditions;

namespace App.TimeTriggers
{
    static class ModeBoxModelExtensions {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static uint ComputeSampleIntervalMs(this object model) {
            // Any mode other than Cycle has no sampling interval, so 0 is returned instead of an
            // error.
            if (GetDataMode(model) != FenviDor.Hmi.DataMode.Cycle)
            {
                return 0;
            }
            FenviDor.Hmi.DataSampleUnit unit = GetDataSampleUnit(model);
            if (unit == FenviDor.Hmi.DataSampleUnit.Second)
            {
                // The cycle is cast to uint before multiplying, so any fraction is dropped first:
                // a cycle of 2.5 seconds becomes 2, then 20.
                return (uint)GetDataSampleCycle(model) * 10;
            }
            if (unit == FenviDor.Hmi.DataSampleUnit.HundredMilliseconds)
            {
                // A cycle already in hundreds of milliseconds is only truncated, so a cycle of 3
                // returns 3.
                return (uint)GetDataSampleCycle(model);
            }
            // Any unit besides Second and HundredMilliseconds is rejected, with the unit's name
            // appended to a fixed message prefix.
            throw new System.InvalidOperationException((string)ConcatMessage("未定义时间单位类型:", GetDataSampleUnit(model).ToString()));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TimerPartModels.ControlState CreateTriggerCondition(this object model, object context) {
            // Callers must handle null, which stands for a model that is not in trigger mode.
            if (GetDataMode(model) != FenviDor.Hmi.DataMode.Trigger)
            {
                return null;
            }
            // The address type of the condition decides which of the model's two addresses is
            // passed to the factory.
            FenviDor.Hmi.Address.AddressType condition = GetTriggerCondition(GetTriggerConditionInfo(model));
            if (condition == FenviDor.Hmi.Address.AddressType.Bit)
            {
                return (TimerPartModels.ControlState)CreateTrigger(GetTriggerConditionInfo(model), GetBitSmartAddress(model), context);
            }
            if (condition == FenviDor.Hmi.Address.AddressType.Word)
            {
                return (TimerPartModels.ControlState)CreateTrigger(GetTriggerConditionInfo(model), GetWordSmartAddress(model), context);
            }
            // Address types other than Bit and Word are not supported and raise an exception
            // naming the type.
            throw new System.InvalidOperationException((string)ConcatMessage("未知的触发类型:", GetTriggerCondition(GetTriggerConditionInfo(model)).ToString()));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.DataMode GetDataMode(object model) {
            // Passing an object that is not a ModeBoxModel throws InvalidCastException, and a null
            // model throws on the property access; every accessor below behaves the same way.
            return ((FenviDor.Hmi.Models.ModeBox.ModeBoxModel)model).DataMode;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.DataSampleUnit GetDataSampleUnit(object model) {
            return ((FenviDor.Hmi.Models.ModeBox.ModeBoxModel)model).DataSampleUnit;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetDataSampleCycle(object model) {
            return ((FenviDor.Hmi.Models.ModeBox.ModeBoxModel)model).DataSampleCycle;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatMessage(object first, object second) {
            // Both arguments must be strings or null, otherwise the cast throws.
            return string.Concat((string)first, (string)second);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTriggerConditionInfo(object model) {
            return ((FenviDor.Hmi.Models.ModeBox.ModeBoxModel)model).TriggerConditionInfo;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Address.AddressType GetTriggerCondition(object conditionInfo) {
            return ((FenviDor.Hmi.Models.TriggerConditions.TriggerConditionModel)conditionInfo).Condition;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBitSmartAddress(object model) {
            return ((FenviDor.Hmi.Models.ModeBox.ModeBoxModel)model).BitSmartAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateTrigger(object conditionInfo, object address, object context) {
            // The factory receives the condition model, the chosen address and the caller's
            // context unchanged.
            return TriggerFactory.Create(conditionInfo, address, context);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWordSmartAddress(object model) {
            return ((FenviDor.Hmi.Models.ModeBox.ModeBoxModel)model).WordSmartAddress;
        }
    }
}
