/*
 * Turns a timer part's trigger-and-break model into two build structures: a CondTrig describing
 * when the timer starts and an EndCond describing when it ends. Each Build method reads the model
 * through small getters that cast the untyped model to TimerTriggerAndBreakModel. It then writes
 * the chosen enum case into _flag as a numeric code, and fills only the fields that case needs.
 * Addresses, the repeat count and condition collections are compiled with the same five services,
 * which are fetched again from the context's HmiServiceContainer at each use. The two Build
 * methods share no state, so they can be called in either order.
 */
namespace TimerPartHelpers
{
    /// <summary>
    /// Every getter casts its object argument directly, so a model or context of the wrong type
    /// throws InvalidCastException at the first read rather than being rejected up front.
    /// </summary>
    internal static class TimerPartConditionBuilder
    {

        
        // 计时器设置指令
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::FenviDor.Build.Common.Structs.CondTrig BuildTriggerCondition(
            this object model,
            object context)
        {
            // condTrig starts from its default values and _flag is built up only by OR-ing, so the
            // condition code, the mode bits and the auto-reset bit must stay in separate bit
            // ranges.
            global::FenviDor.Build.Common.Structs.CondTrig condTrig =
                new global::FenviDor.Build.Common.Structs.CondTrig();
            // Condition codes run from 0 to 4, so Condition gives 2 and WindowsClosed gives 4. An
            // enum value outside the five named cases throws ArgumentOutOfRangeException before
            // any address or service is touched.
            switch ((GetTriggerCondition(model)))
            {
                case global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.BitStatus:
                    // OR-ing zero leaves _flag at 0, so BitStatus is encoded by the absence of
                    // bits.
                    condTrig._flag |= 0U;
                    break;

                case global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.WordValue:
                    condTrig._flag |= 1U;
                    break;

                case global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.Condition:
                    condTrig._flag |= 2U;
                    break;

                case global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.WindowsOpened:
                    condTrig._flag |= 3U;
                    break;

                case global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.WindowsClosed:
                    condTrig._flag |= 4U;
                    break;

                default:
                    throw new global::System.ArgumentOutOfRangeException();
            }
            // TriggerMode is read only for BitStatus. For every other condition the mode and
            // AutoReset are ignored, and an undefined mode value does not throw.
            if ((GetTriggerCondition(model) == global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.BitStatus))
            {
                switch ((GetTriggerMode(model)))
                {
                    case global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.OffToOn:
                        // Mode values sit at bits 4 and 5 (16, 32, 48), clear of the condition
                        // code in bits 0 to 2, so both fit in one flag. For example, OnToOff with
                        // BitStatus gives 0 | 32 = 32.
                        condTrig._flag |= 16U;
                        // Auto-reset is applied only to the two edge modes, through
                        // BitHelper.SetBitOn on bit 7, with _flag passed by ref so the change
                        // lands in condTrig itself. OnOff makes no such call, so AutoReset has no
                        // effect for it.
                        if (GetAutoReset(model))
                        {
                            global::Torvoto.BitHelper.SetBitOn(ref condTrig._flag, 7);
                        }
                        break;

                    case global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.OnToOff:
                        condTrig._flag |= 32U;
                        if (GetAutoReset(model))
                        {
                            global::Torvoto.BitHelper.SetBitOn(ref condTrig._flag, 7);
                        }
                        break;

                    case global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.OnOff:
                        condTrig._flag |= 48U;
                        break;

                    default:
                        throw new global::System.ArgumentOutOfRangeException();
                }
            }

            // BitStatus watches the trigger bit address and WordValue watches the trigger
            // word address. For the other conditions _x keeps its default value.
            if ((GetTriggerCondition(model) == global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.BitStatus))
            {
                // The bit address is compiled by CreateVar with the five services and cast to Var.
                // A result of any other type throws InvalidCastException here.
                condTrig._x =
                    ((global::FenviDor.Build.Common.Structs.Var)(CreateVar(
                                GetTriggerBitAddress(model),
                                GetPrimaryValue(GetServices(context)),
                                GetSecondaryValue(GetServices(context)),
                                GetTertiaryValue(GetServices(context)),
                                GetQuaternaryValue(GetServices(context)), 
                                GetQuinaryValue(GetServices(context)))));
            }
            else if ((GetTriggerCondition(model) == global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.WordValue))
            {
                condTrig._x =
                    ((global::FenviDor.Build.Common.Structs.Var)(CreateVar(
                                GetTriggerWordAddress(model),
                                GetPrimaryValue(GetServices(context)),
                                GetSecondaryValue(GetServices(context)),
                                GetTertiaryValue(GetServices(context)),
                                GetQuaternaryValue(GetServices(context)), 
                                GetQuinaryValue(GetServices(context)))));
            }

            // Only Condition fills _logic, built from the trigger condition collection; every
            // other condition leaves it at its default.
            if ((GetTriggerCondition(model) == global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.Condition))
            {
                // Here the model is cast directly instead of going through a getter, so it must be
                // a TimerTriggerAndBreakModel just as the getters require.
                condTrig._logic =
                    ConditionFactory.ConditionLogicExtensions.ToCondLogicOffsTab(
                        ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.
                          TimerTriggerAndBreakModel)(model)).TriggerConditionCollection,
                                        GetPrimaryValue(GetServices(context)),
                                        GetSecondaryValue(GetServices(context)),
                                        GetTertiaryValue(GetServices(context)),
                                        GetQuaternaryValue(GetServices(context)), 
                                        GetQuinaryValue(GetServices(context)));
            }
            // For BitStatus the result carries _flag and _x, for WordValue _flag and _x, and for
            // Condition _flag and _logic. For WindowsOpened and WindowsClosed it carries only
            // _flag.
            return condTrig;
        }

        // 计时器结束指令
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::FenviDor.Build.Common.Structs.EndCond BuildCloseCondition(
            this object model,
            object context)
        {

            // endCond also starts from defaults; only the fields that match the selected close
            // condition are set below.
            global::FenviDor.Build.Common.Structs.EndCond endCond =
                        new global::FenviDor.Build.Common.Structs.EndCond();
                    
            // Close codes run from 0 to 3. WindowsClose is encoded as 0, so it leaves _flag
            // unchanged, and an unnamed enum value throws ArgumentOutOfRangeException.
            switch ((GetCloseCondition(model)))
            {
                case global::FenviDor.Hmi.Components.Parts.TimerPart.CloseCondition.WindowsClose:
                    endCond._flag |= 0U;
                    break;

                case global::FenviDor.Hmi.Components.Parts.TimerPart.CloseCondition.InsufficientCondition:
                    endCond._flag |= 1U;
                    break;

                case global::FenviDor.Hmi.Components.Parts.TimerPart.CloseCondition.ExceedFrequency:
                    endCond._flag |= 2U;
                    break;

                case global::FenviDor.Hmi.Components.Parts.TimerPart.CloseCondition.Condition:
                    endCond._flag |= 3U;
                    break;

                default:
                    throw new global::System.ArgumentOutOfRangeException();
            }
            // For Condition, the nested trigger gets a fixed _flag of 2, the same code
            // BuildTriggerCondition writes for Condition, and its _logic comes from the close
            // condition collection.
            if ((GetCloseCondition(model) == global::FenviDor.Hmi.Components.Parts.TimerPart.CloseCondition.Condition))
            {
                // _trig is set only for Condition; for the other three close conditions it keeps
                // its default.
                endCond._trig =
                    new global::FenviDor.Build.Common.Structs.CondTrig
                    {
                        // The nested _flag is assigned outright rather than OR-ed, and no mode or
                        // auto-reset bits are added to it.
                        _flag = 2,
                        _logic =
                        ConditionFactory.ConditionLogicExtensions.ToCondLogicOffsTab(
                        ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.
                         TimerTriggerAndBreakModel)(model)
                            ).CloseConditionCollection,
                                    GetPrimaryValue(GetServices(context)),
                                    GetSecondaryValue(GetServices(context)),
                                    GetTertiaryValue(GetServices(context)),
                                    GetQuaternaryValue(GetServices(context)), 
                                    GetQuinaryValue(GetServices(context)))
                    };
            }
            // The repeat count is converted only for ExceedFrequency, using the default DataType.
            // For other close conditions _nReps keeps its default value.
            if ((GetCloseCondition(model) == global::FenviDor.Hmi.Components.Parts.TimerPart.CloseCondition.ExceedFrequency))
            {
                // RepeatFrequency is passed on as an untyped object to CreateTypedVar, and the
                // result is cast to Var, so a converter result of another type throws
                // InvalidCastException.
                endCond._nReps =
                    ((global::FenviDor.Build.Common.Structs.Var)(CreateTypedVar(
                                GetRepeatFrequency(model),
                                default(global::FenviDor.Hmi.DataType),
                                GetPrimaryValue(GetServices(context)),
                                GetSecondaryValue(GetServices(context)),
                                GetTertiaryValue(GetServices(context)),
                                GetQuaternaryValue(GetServices(context)),
                                GetQuinaryValue(GetServices(context)))));
            }
            // Each close condition sets at most one field beyond _flag: Condition sets _trig and
            // ExceedFrequency sets _nReps.
            return endCond;
        }

        /// <summary>
        /// BuildTriggerCondition calls this getter up to five times in one build. If the model
        /// changed in between, the encoded flag and the filled fields could describe different
        /// conditions.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition GetTriggerCondition(object model) {
            return ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel)(model)).TriggerCondition;
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode GetTriggerMode(object model) {
            return ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel)(model)).TriggerMode;
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetAutoReset(object model) {
            return ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel)(model)).AutoReset;
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTriggerBitAddress(object model) {
            return ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel)(model)).TriggerBitAddress;
        }
        
        /// <summary>
        /// The context must implement IBuildContext and its Services must be an
        /// HmiServiceContainer. Each service getter calls this method again, so one build reads
        /// Services many times.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object context) {
            return ((global::BuildContexts.IBuildContext)(context)).Services;
        }
        
        /// <summary>
        /// The five service getters are always passed in the order register table, project, address
        /// label, device tag library, session cache, because CreateVar, CreateTypedVar and
        /// ToCondLogicOffsTab all take them in that order. Swapping two arguments would hand the
        /// wrong service to the compiler.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPrimaryValue(object services) {
            return ((global::BuildServices.HmiServiceContainer)(services)).RegisterTableService();
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSecondaryValue(object services) {
            return ((global::BuildServices.HmiServiceContainer)(services)).HmiProjectService();
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTertiaryValue(object services) {
            return ((global::BuildServices.HmiServiceContainer)(services)).AddressLabelService();
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetQuaternaryValue(object services) {
            return ((global::BuildServices.HmiServiceContainer)(services)).DeviceTagLibraryService();
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetQuinaryValue(object services) {
            return ((global::BuildServices.HmiServiceContainer)(services)).SessionCache();
        }
        
        /// <summary>
        /// CreateVar forwards all arguments unchanged to RegisterCompiler.BuildAddressValue and
        /// returns the result untyped; callers do the cast to Var.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateVar(object address, object primary, object secondary, object tertiary, object quaternary, object quinary) {
            return global::AddressCompiler.RegisterCompiler.BuildAddressValue(address, primary, secondary, tertiary, quaternary, quinary);
        }
        
        /// <summary>
        /// The word address is read only when the trigger condition is WordValue.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTriggerWordAddress(object model) {
            return ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel)(model)).TriggerWordAddress;
        }
        
        /// <summary>
        /// BuildCloseCondition reads this three times per call, once for the flag switch and once
        /// for each optional field.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.TimerPart.CloseCondition GetCloseCondition(object model) {
            return ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel)(model)).CloseCondition;
        }
        
        /// <summary>
        /// The repeat frequency is returned untyped and read only when the close condition is
        /// ExceedFrequency.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRepeatFrequency(object model) {
            return ((global::FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel)(model)).RepeatFrequency;
        }
        
        /// <summary>
        /// CreateTypedVar forwards to VariableConverter.ConvertNumberModel, placing the data type
        /// between the value and the five services.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateTypedVar(object value, global::FenviDor.Hmi.DataType dataType, object primary, object secondary, object tertiary, object quaternary, object quinary) {
            return global::VariableValueConversion.VariableConverter.ConvertNumberModel(value, dataType, primary, secondary, tertiary, quaternary, quinary);
        }
    }
}
