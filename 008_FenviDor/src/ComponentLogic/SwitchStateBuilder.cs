/*
 * Turns one switch-part state model, its register address model and an optional graph-state model
 * into a StateItm record for the build output. BuildStateItem packs blink mode and shadow use into
 * flag bits, copies the blink rate, builds a shadow and obtains a CondLogic from BuildCondition.
 * BuildCondition dispatches on the state's register type to a word, bit or multi-bit builder, each
 * of which fills the condition's _x variable from the address and five services pulled from the
 * build context, then sets flag bits and the compare value _a or hands the state's range condition
 * to WordConditionMapper. Every parameter is typed object and is cast to its concrete model inside
 * a small accessor, so a wrong argument type shows up as an InvalidCastException at the first
 * accessor that reads it. An unknown value in the blink, register, condition-type or data-type
 * dispatch raises InvalidOperationException whose message is a fixed prefix followed by the enum
 * value's name.
 */
namespace ComponentLogic
{
    /// <summary>
    /// Internal static helpers; because BuildStateItem declares its first parameter as this object,
    /// it can be called with extension syntax on any object inside the assembly, though only a
    /// StateModel passes its casts.
    /// </summary>
    internal static class SwitchStateBuilder
    {
        /// <summary>
        /// Builds the item in a fixed order: blink flag, shadow flag, condition, blink rate,
        /// shadow. Off adds no bit, Blink ORs in 1 and Reset ORs in 2, and a graph state with
        /// shadow effects ORs in 4, so Reset with shadows ORs in 2 and 4 for a combined 6. The
        /// blink type is checked first, so an unknown blink type throws before any condition or
        /// shadow work is done.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::FenviDor.Build.Common.Structs.StateItm BuildStateItem(this object state, object address, object graphState, object context)
        {
            global::FenviDor.Build.Common.Structs.StateItm item = new global::FenviDor.Build.Common.Structs.StateItm();
            global::FenviDor.Hmi.Components.Parts.SwitchPart.BlinkType blinkType = SwitchStateBuilder.GetBlinkType(state);
            switch (blinkType)
            {
                // Off leaves the flag untouched; it is listed so that it does not fall into the
                // throwing default.
                case global::FenviDor.Hmi.Components.Parts.SwitchPart.BlinkType.Off:
                    break;
                case global::FenviDor.Hmi.Components.Parts.SwitchPart.BlinkType.Blink:
                    item._flag = item._flag | 1;
                    break;
                case global::FenviDor.Hmi.Components.Parts.SwitchPart.BlinkType.Reset:
                    item._flag = item._flag | 2;
                    break;
                default:
                    // The default reads the blink type again for the message; the value is the
                    // same one the switch tested.
                    throw new global::System.InvalidOperationException((string)SwitchStateBuilder.ConcatMessage("闪烁类型异常:", SwitchStateBuilder.GetBlinkType(state).ToString()));
            }

            // The null test runs first so UsesShadowEffects never casts a null graph state; bit
            // value 4 is set only when a graph state exists and asks for shadow effects.
            if (graphState != null && SwitchStateBuilder.UsesShadowEffects(graphState))
            {
                item._flag = item._flag | 4;
            }

            // CreateRegisterCondition forwards straight to BuildCondition; the result comes back
            // typed object and is cast back to CondLogic here.
            item._logic = (global::FenviDor.Build.Common.Structs.CondLogic)SwitchStateBuilder.CreateRegisterCondition(state, address, context);
            // Convert.ToUInt32 throws OverflowException for a negative int, so a blink rate of -1
            // makes the whole build fail here, while a rate of 500 is stored as 500u.
            item._flshTm = SwitchStateBuilder.ToUnsigned(SwitchStateBuilder.GetBlinkRate(state));
            // The shadow is built from graphState whether or not bit value 4 was set and even when
            // graphState is null; what it yields in those cases is decided by ShadowOffsetBuilder.
            item._shd = (global::FenviDor.Build.Common.Structs.TShadow)SwitchStateBuilder.CreateShadow(graphState, context);
            return item;
        }

        /// <summary>
        /// Creates an empty CondLogic and lets one builder fill it through its object parameter:
        /// Word goes through ApplyDataTypeCondition to BuildWordCondition, Bit through
        /// ApplyConditionType to BuildBitCondition, and MultiBit through ApplyRegisterVariable to
        /// BuildMultiBitCondition. Any other register type throws before the condition is returned.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static global::FenviDor.Build.Common.Structs.CondLogic BuildCondition(this object state, object address, object context)
        {
            global::FenviDor.Build.Common.Structs.CondLogic condition = new global::FenviDor.Build.Common.Structs.CondLogic();
            global::FenviDor.Hmi.Components.Parts.Indicator.RegisterControlType registerType = SwitchStateBuilder.GetRegisterType(state);
            switch (registerType)
            {
                case global::FenviDor.Hmi.Components.Parts.Indicator.RegisterControlType.Word:
                    SwitchStateBuilder.ApplyDataTypeCondition(state, address, context, condition);
                    break;
                case global::FenviDor.Hmi.Components.Parts.Indicator.RegisterControlType.Bit:
                    SwitchStateBuilder.ApplyConditionType(state, address, context, condition);
                    break;
                case global::FenviDor.Hmi.Components.Parts.Indicator.RegisterControlType.MultiBit:
                    SwitchStateBuilder.ApplyRegisterVariable(state, address, context, condition);
                    break;
                default:
                    // The message names the register type read afresh from the state, the same
                    // value the switch tested.
                    throw new global::System.InvalidOperationException((string)SwitchStateBuilder.ConcatMessage("寄存器类型异常:", SwitchStateBuilder.GetRegisterType(state).ToString()));
            }

            return condition;
        }

        /// <summary>
        /// Sets _x to the register variable for the address, then has WordConditionMapper translate
        /// the state's range condition into the condition. The type passed to the mapper comes from
        /// the address's multi-bit combine type, not from its DataType.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void BuildMultiBitCondition(object state, object address, object context, object condition)
        {
            ((global::FenviDor.Build.Common.Structs.CondLogic)condition)._x = (global::FenviDor.Build.Common.Structs.Var)SwitchStateBuilder.CreateVariable(address, SwitchStateBuilder.GetVarNumber(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarOffset(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarLength(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarFormat(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarScale(SwitchStateBuilder.GetServices(context)));
            // The ternary picks UInt32 only when the combine type is Unsigned; every other combine
            // type value maps to Int32. The five service arguments are fetched from the context
            // again for this call, in the same order CreateVariable uses.
            SwitchStateBuilder.WriteVariable(SwitchStateBuilder.GetRangeConditionInfo(state), condition, SwitchStateBuilder.GetMultiBitCombineDataType(address) == global::FenviDor.Hmi.MultiBitCombineDataType.Unsigned ? global::FenviDor.Hmi.DataType.UInt32 : global::FenviDor.Hmi.DataType.Int32, SwitchStateBuilder.GetVarNumber(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarOffset(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarLength(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarFormat(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarScale(SwitchStateBuilder.GetServices(context)));
        }

        /// <summary>
        /// Sets _x as the other builders do, then branches on the state's condition type: SingleBit
        /// maps the range condition using the address's own DataType and returns at once, DoubleBit
        /// writes flag bits and a bit-index compare value, and anything else throws.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void BuildBitCondition(object state, object address, object context, object condition)
        {
            ((global::FenviDor.Build.Common.Structs.CondLogic)condition)._x = (global::FenviDor.Build.Common.Structs.Var)SwitchStateBuilder.CreateVariable(address, SwitchStateBuilder.GetVarNumber(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarOffset(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarLength(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarFormat(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarScale(SwitchStateBuilder.GetServices(context)));
            global::FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType conditionType = SwitchStateBuilder.GetConditionType(state);
            if (conditionType == global::FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType.SingleBit)
            {
                // The early return keeps the SingleBit path from reaching the DoubleBit code
                // below.
                SwitchStateBuilder.WriteVariable(SwitchStateBuilder.GetRangeConditionInfo(state), condition, SwitchStateBuilder.GetDataType(address), SwitchStateBuilder.GetVarNumber(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarOffset(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarLength(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarFormat(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarScale(SwitchStateBuilder.GetServices(context)));
                return;
            }

            // Only DoubleBit gets past this guard. The code below ORs (BitState ? 7 : 8) shifted
            // left by 8 into the condition flag, giving 0x700 (1792) when BitState is true and
            // 0x800 (2048) when false, then sets _a from the bit index in BitConditionInfo, boxed
            // as an int and converted by ValueConverter2 to the address's DataType.
            if (conditionType != global::FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType.DoubleBit)
            {
                throw new global::System.InvalidOperationException((string)SwitchStateBuilder.ConcatMessage("条件类型异常:", SwitchStateBuilder.GetConditionType(state).ToString()));
            }

            ((global::FenviDor.Build.Common.Structs.CondLogic)condition)._flag = ((global::FenviDor.Build.Common.Structs.CondLogic)condition)._flag | (uint)((SwitchStateBuilder.GetBitState(SwitchStateBuilder.GetBitConditionInfo(state)) ? 0x7 : 0x8) << 0x8);
            ((global::FenviDor.Build.Common.Structs.CondLogic)condition)._a = (global::FenviDor.Build.Common.Structs.Var)SwitchStateBuilder.CreateVariableByType(SwitchStateBuilder.GetDataType(address), (object)SwitchStateBuilder.GetBit(SwitchStateBuilder.GetBitConditionInfo(state)));
        }

        /// <summary>
        /// ORs in 1280, which is 5 shifted left by 8 (0x500), the same byte position the DoubleBit
        /// path fills with 7 or 8. After building _x it sets _a to 1 when the state's
        /// BitConditionInfo has BitState true and to 0 otherwise, converted to the CLR type that
        /// matches the address's DataType.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void BuildWordCondition(object state, object address, object context, object condition)
        {
            ((global::FenviDor.Build.Common.Structs.CondLogic)condition)._flag = ((global::FenviDor.Build.Common.Structs.CondLogic)condition)._flag | 1280;
            ((global::FenviDor.Build.Common.Structs.CondLogic)condition)._x = (global::FenviDor.Build.Common.Structs.Var)SwitchStateBuilder.CreateVariable(address, SwitchStateBuilder.GetVarNumber(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarOffset(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarLength(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarFormat(SwitchStateBuilder.GetServices(context)), SwitchStateBuilder.GetVarScale(SwitchStateBuilder.GetServices(context)));
            global::FenviDor.Hmi.DataType dataType = SwitchStateBuilder.GetDataType(address);
            // Only the data types listed in these cases are accepted; any other data type throws
            // below after _flag and _x have already been written to the condition.
            switch (dataType)
            {
                // UInt16 and BCD16 share the ushort path, so both store 0 or 1 as an unsigned
                // 16-bit value.
                case global::FenviDor.Hmi.DataType.UInt16:
                case global::FenviDor.Hmi.DataType.BCD16:
                    ((global::FenviDor.Build.Common.Structs.CondLogic)condition)._a = (global::FenviDor.Build.Common.Structs.Var)SwitchStateBuilder.CreateUShortVariable(SwitchStateBuilder.ToUShort(SwitchStateBuilder.GetBitState(SwitchStateBuilder.GetBitConditionInfo(state)) ? 0x1 : 0x0));
                    break;
                // Int16 stores 0 or 1 as a short through Convert.ToInt16.
                case global::FenviDor.Hmi.DataType.Int16:
                    ((global::FenviDor.Build.Common.Structs.CondLogic)condition)._a = (global::FenviDor.Build.Common.Structs.Var)SwitchStateBuilder.CreateShortVariable(SwitchStateBuilder.ToShort(SwitchStateBuilder.GetBitState(SwitchStateBuilder.GetBitConditionInfo(state)) ? 0x1 : 0x0));
                    break;
                // UInt32 and BCD32 share the uint path and reuse ToUnsigned, the same helper that
                // converts the blink rate.
                case global::FenviDor.Hmi.DataType.UInt32:
                case global::FenviDor.Hmi.DataType.BCD32:
                    ((global::FenviDor.Build.Common.Structs.CondLogic)condition)._a = (global::FenviDor.Build.Common.Structs.Var)SwitchStateBuilder.CreateUIntVariable(SwitchStateBuilder.ToUnsigned(SwitchStateBuilder.GetBitState(SwitchStateBuilder.GetBitConditionInfo(state)) ? 0x1 : 0x0));
                    break;
                case global::FenviDor.Hmi.DataType.Int32:
                    ((global::FenviDor.Build.Common.Structs.CondLogic)condition)._a = (global::FenviDor.Build.Common.Structs.Var)SwitchStateBuilder.CreateIntVariable(SwitchStateBuilder.ToInt(SwitchStateBuilder.GetBitState(SwitchStateBuilder.GetBitConditionInfo(state)) ? 0x1 : 0x0));
                    break;
                // Single stores 0 or 1 as 0f or 1f; Double below does the same with 0.0 or 1.0.
                case global::FenviDor.Hmi.DataType.Single:
                    ((global::FenviDor.Build.Common.Structs.CondLogic)condition)._a = (global::FenviDor.Build.Common.Structs.Var)SwitchStateBuilder.CreateFloatVariable(SwitchStateBuilder.ToFloat(SwitchStateBuilder.GetBitState(SwitchStateBuilder.GetBitConditionInfo(state)) ? 0x1 : 0x0));
                    break;
                case global::FenviDor.Hmi.DataType.Double:
                    ((global::FenviDor.Build.Common.Structs.CondLogic)condition)._a = (global::FenviDor.Build.Common.Structs.Var)SwitchStateBuilder.CreateDoubleVariable(SwitchStateBuilder.ToDouble(SwitchStateBuilder.GetBitState(SwitchStateBuilder.GetBitConditionInfo(state)) ? 0x1 : 0x0));
                    break;
                default:
                    // The message names the data type read afresh from the address.
                    throw new global::System.InvalidOperationException((string)SwitchStateBuilder.ConcatMessage("数据类型异常:", SwitchStateBuilder.GetDataType(address).ToString()));
            }
        }

        /// <summary>
        /// Reads BlinkType after casting state to StateModel; the other StateModel accessors below
        /// use the same cast.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.SwitchPart.BlinkType GetBlinkType(object state)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.State.StateModel)state).BlinkType;
        }
        /// <summary>
        /// Casts both parts to string and joins them with +; in C# a null operand there acts as an
        /// empty string rather than throwing.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatMessage(object first, object second)
        {
            return (string)first + (string)second;
        }
        /// <summary>
        /// Casts to GraphStateModel; BuildStateItem calls this only after checking the graph state
        /// for null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UsesShadowEffects(object graphState)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel)graphState).UseShadowEffects;
        }
        /// <summary>
        /// Forwards to BuildCondition, returning the CondLogic as object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateRegisterCondition(object state, object address, object context)
        {
            return SwitchStateBuilder.BuildCondition(state, address, context);
        }
        /// <summary>
        /// BlinkRate is an int; BuildStateItem passes it through ToUnsigned, which rejects
        /// negatives.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetBlinkRate(object state)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.State.StateModel)state).BlinkRate;
        }
        /// <summary>
        /// Convert.ToUInt32(int) throws OverflowException for any negative input; the 0 and 1 from
        /// the word path always fit.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToUnsigned(int value)
        {
            return global::System.Convert.ToUInt32(value);
        }
        /// <summary>
        /// Delegates the whole shadow build to ShadowOffsetBuilder, passing the graph state and
        /// context unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateShadow(object graphState, object context)
        {
            return global::ShadowBuildHelpers.ShadowOffsetBuilder.CreateShadow(graphState, context);
        }
        /// <summary>
        /// RegisterType selects the Word, Bit or MultiBit builder in BuildCondition.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.Indicator.RegisterControlType GetRegisterType(object state)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.State.StateModel)state).RegisterType;
        }
        /// <summary>
        /// Forwards to BuildWordCondition with the same four arguments.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyDataTypeCondition(object state, object address, object context, object condition)
        {
            SwitchStateBuilder.BuildWordCondition(state, address, context, condition);
        }
        /// <summary>
        /// Forwards to BuildBitCondition with the same four arguments.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyConditionType(object state, object address, object context, object condition)
        {
            SwitchStateBuilder.BuildBitCondition(state, address, context, condition);
        }
        /// <summary>
        /// Forwards to BuildMultiBitCondition with the same four arguments.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyRegisterVariable(object state, object address, object context, object condition)
        {
            SwitchStateBuilder.BuildMultiBitCondition(state, address, context, condition);
        }
        /// <summary>
        /// Casts the context to BuildContext and returns its Services; every Get accessor below
        /// expects this value to be a StudioServiceContainer.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((global::ComponentLogic.BuildContexts.BuildContext)context).Services;
        }
        /// <summary>
        /// Returns the container's temp store, passed as the tempStore argument of CreateVariable
        /// and WriteVariable.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVarNumber(object services)
        {
            return ((global::DeviceHosting.StudioServiceContainer)services).GetTempStore();
        }
        /// <summary>
        /// Returns the container's HMI project builder, passed as the projectBuilder argument.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVarOffset(object services)
        {
            return ((global::DeviceHosting.StudioServiceContainer)services).GetHmiProjectBuilder();
        }
        /// <summary>
        /// Returns the container's address label service, passed as the labelService argument.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVarLength(object services)
        {
            return ((global::DeviceHosting.StudioServiceContainer)services).GetAddressLabelService();
        }
        /// <summary>
        /// Returns the container's format service, passed as the formatService argument.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVarFormat(object services)
        {
            return ((global::DeviceHosting.StudioServiceContainer)services).GetFormatService();
        }
        /// <summary>
        /// Returns the container's tag library updater, passed as the tagLibraryUpdater argument.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVarScale(object services)
        {
            return ((global::DeviceHosting.StudioServiceContainer)services).GetTagLibraryUpdater();
        }
        /// <summary>
        /// Forwards to RegisterAddressBuilder.Build with arguments in the same order, so callers
        /// must supply the five services as temp store, project builder, label service, format
        /// service and tag library updater.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateVariable(object address, object tempStore, object projectBuilder, object labelService, object formatService, object tagLibraryUpdater)
        {
            return global::VariableFactories.RegisterAddressBuilder.Build(address, tempStore, projectBuilder, labelService, formatService, tagLibraryUpdater);
        }
        /// <summary>
        /// RangeConditionInfo is consumed by WordConditionMapper in the SingleBit and MultiBit
        /// paths.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRangeConditionInfo(object state)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.State.StateModel)state).RangeConditionInfo;
        }
        /// <summary>
        /// Casts address to AddressModel; the combine type decides UInt32 versus Int32 in the
        /// multi-bit path.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.MultiBitCombineDataType GetMultiBitCombineDataType(object address)
        {
            return ((global::FenviDor.Hmi.Models.Address.AddressModel)address).MultiBitCombineDataType;
        }
        /// <summary>
        /// Forwards to WordConditionMapper.Map, which writes into the condition object it is given;
        /// argument order matches this method's.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteVariable(object rangeCondition, object condition, global::FenviDor.Hmi.DataType dataType, object tempStore, object projectBuilder, object labelService, object formatService, object tagLibraryUpdater)
        {
            global::WordConditionMapping.WordConditionMapper.Map(rangeCondition, condition, dataType, tempStore, projectBuilder, labelService, formatService, tagLibraryUpdater);
        }
        /// <summary>
        /// ConditionType separates SingleBit from DoubleBit in BuildBitCondition.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType GetConditionType(object state)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.State.StateModel)state).ConditionType;
        }
        /// <summary>
        /// DataType chooses the compare value type in the word path and the conversion target in
        /// the bit paths.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.DataType GetDataType(object address)
        {
            return ((global::FenviDor.Hmi.Models.Address.AddressModel)address).DataType;
        }
        /// <summary>
        /// BitConditionInfo is read by both the word and DoubleBit paths and cast to
        /// IndicatorBitConditionModel by the two accessors below.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBitConditionInfo(object state)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.State.StateModel)state).BitConditionInfo;
        }
        /// <summary>
        /// BitState decides 1 or 0 in the word path and 7 or 8 in the DoubleBit flag.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetBitState(object bitCondition)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorBitConditionModel)bitCondition).BitState;
        }
        /// <summary>
        /// Bit is the bit index that the DoubleBit path stores, converted, in _a.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetBit(object bitCondition)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorBitConditionModel)bitCondition).Bit;
        }
        /// <summary>
        /// Delegates to ValueConverter2.ConvertToVar, which receives the value boxed as object
        /// together with the target data type.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateVariableByType(global::FenviDor.Hmi.DataType dataType, object value)
        {
            return global::VarConversion.ValueConverter2.ConvertToVar(dataType, value);
        }
        /// <summary>
        /// Convert.ToInt16 throws OverflowException outside -32768 to 32767; the 0 and 1 passed
        /// here always fit.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static short ToShort(int value)
        {
            return global::System.Convert.ToInt16(value);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateShortVariable(short value)
        {
            return global::VarConversion.ValueConverter2.ToVarFromInt16(value);
        }
        /// <summary>
        /// Convert.ToInt32 of an int returns it unchanged, so 1 stays 1.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ToInt(int value)
        {
            return global::System.Convert.ToInt32(value);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateIntVariable(int value)
        {
            return global::VarConversion.ValueConverter2.ToVarFromInt32(value);
        }
        /// <summary>
        /// Convert.ToUInt16 throws OverflowException for negatives or values above 65535; 0 and 1
        /// fit.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ushort ToUShort(int value)
        {
            return global::System.Convert.ToUInt16(value);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateUShortVariable(ushort value)
        {
            return global::VarConversion.ValueConverter2.ToVarFromUInt16(value);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateUIntVariable(uint value)
        {
            return global::VarConversion.ValueConverter2.ToVarFromUInt32(value);
        }
        /// <summary>
        /// Convert.ToSingle turns 0 and 1 into exactly 0f and 1f.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static float ToFloat(int value)
        {
            return global::System.Convert.ToSingle(value);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateFloatVariable(float value)
        {
            return global::VarConversion.ValueConverter2.ToVarFromSingle(value);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double ToDouble(int value)
        {
            return global::System.Convert.ToDouble(value);
        }
        /// <summary>
        /// Wraps the double through ValueConverter2.ToVarFromDouble, the last of the typed wrappers
        /// the word path chooses from.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDoubleVariable(double value)
        {
            return global::VarConversion.ValueConverter2.ToVarFromDouble(value);
        }
    }
}
