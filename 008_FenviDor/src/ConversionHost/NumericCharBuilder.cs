/*
 * Turns a numeric-character part's settings into the records the build emits. It builds an
 * AlarmRange for limit checking and colouring, a DataCalc for the optional arithmetic, shift or
 * logic operator, and Var values for constant or address operands. The public entry points take
 * object and cast it to the model type they expect, so passing the wrong model throws
 * InvalidCastException. Services are read from the IBuildContext passed as context and looked up
 * again on every call, and no state is kept between calls. Variable operands go to the address or
 * variable converters, while constants are range-checked through System.Convert before being
 * packed into a Var.
 */
using System;
using System.ComponentModel;
using BuildContexts;
using VarConversion;
using BuildServices;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumberFormat;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Logic;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Ratio;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Zoom;

namespace ConversionHost
{
    /// <summary>
    /// Has no fields, so each method works only from its arguments and the services they lead to,
    /// and calls can be made in any order.
    /// </summary>
    static class NumericCharBuilder
    {
        /// <summary>
        /// Builds the limit record for a numeric format. The services it uses come from context,
        /// which must be an IBuildContext.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AlarmRange BuildAlarmRange(this object numberFormat, object context)
        {
            NumericCharNumberFormatPropertyModel model = (NumericCharNumberFormatPropertyModel)numberFormat;
            // When numerical limits are off, the caller gets null and no services are touched.
            // When they are on, both bounds are built even if neither the lower nor the upper
            // alarm is enabled.
            if (!model.IsNumericalLimit)
            {
                return null;
            }
            HmiServiceContainer services = GetServices(context);
            // The local device is fetched once, so both brushes convert their colours with the
            // same ColorBits depth.
            ILocalDevice device = services.HmiProjectService().GetLocalDevice();
            AlarmRange range = new AlarmRange();
            // The bits from GetAlarmFlags are ORed into whatever the new AlarmRange already holds,
            // not assigned over it.
            range._flag |= GetAlarmFlags(model);
            // Both bounds use the format's DataType. A constant of 2.5 with Uint16 becomes 2,
            // because Convert rounds half to even, and a negative constant throws
            // OverflowException. The five services are passed by position and the callee forwards
            // them in that same order.
            range._lower = ConvertNumericCharVar(model.MinValueType, model.DataType, model.MinValueConstant, model.MinValueVariable, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            range._upper = ConvertNumericCharVar(model.MaxValueType, model.DataType, model.MaxValueConstant, model.MaxValueVariable, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            if (model.IsLowerLowerLimit)
            {
                // Background and pattern get the same converted colour. The brush is left as the
                // constructor made it when the lower alarm is off.
                range._lowBrh = new TBrush()
                {
                    _flag = 1u,
                    _bk = ColorHelper.ToColor(model.LowerLimitColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _pat = ColorHelper.ToColor(model.LowerLimitColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                };
            }
            if (model.IsExceedUpperLimit)
            {
                // Built only for an enabled upper alarm, in the same way as the lower brush but
                // with the upper limit colour.
                range._upBrh = new TBrush()
                {
                    _flag = 1u,
                    _bk = ColorHelper.ToColor(model.UpperLimitColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _pat = ColorHelper.ToColor(model.UpperLimitColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                };
            }
            // Both flash timers are fixed at 5 whether or not twinkling is enabled. The twinkle
            // choice is carried only by bits 1 and 2 of _flag.
            range._tmLowFlsh = 5u;
            range._tmUpFlsh = 5u;
            return range;
        }

        /// <summary>
        /// Bit values are 4 for the lower alarm, 1 for lower twinkle, 8 for the upper alarm and 2
        /// for upper twinkle. A twinkle setting is ignored unless its limit is enabled. For
        /// example, both limits on with only the upper one twinkling gives 4|8|2 = 14.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static uint GetAlarmFlags(object numberFormat)
        {
            NumericCharNumberFormatPropertyModel model = (NumericCharNumberFormatPropertyModel)numberFormat;
            uint flags = 0u;
            if (model.IsLowerLowerLimit)
            {
                flags |= 4u;
                if (model.IsTwinkleWhenLowerLimit)
                    flags |= 1u;
            }
            if (model.IsExceedUpperLimit)
            {
                flags |= 8u;
                if (model.IsTwinkleWhenUpperLimit)
                    flags |= 2u;
            }
            return flags;
        }

        /// <summary>
        /// Returns null when no numerical operator is used, and callers must handle that. Ratio and
        /// zoom fill _prm[0] and _prm[1] (min/max or gain/offset), while logic and offset fill only
        /// _prm[0]. SubMacro returns a record with flags 0 and no parameters set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DataCalc BuildDataCalc(this object setting, object context)
        {
            NumericCharNumericSettingData settingData = (NumericCharNumericSettingData)setting;
            NumericOperatorData operatorData = settingData.NumericOperator;
            if (!operatorData.UseNumericalOperator)
            {
                return null;
            }
            // The inner NumericOperator holds the chosen computation and its operands, while the
            // outer object only carries the on/off switch checked above.
            NumericOperatorSettingData operatorSetting = operatorData.NumericOperator;
            // Flags are computed before the switch. An unknown logic type or shift direction
            // therefore throws from GetFlags before any operand is converted.
            DataCalc calc = new DataCalc()
            {
                _flag = GetFlags(operatorSetting),
            };
            DataType dataType;
            switch (operatorSetting.ComputationType)
            {
                case NumericalComputationType.RatioTransformation:
                    RatioConversionData ratio = operatorSetting.RatioConversion;
                    // A constant operand defaults to Float. When the operand refers to a variable,
                    // that variable's own DataType.Value is used instead.
                    dataType = DataType.Float;
                    if (ratio.MinValue.VariableType == VariableType.Variable)
                    {
                        dataType = ratio.MinValue.Variable.DataType.Value;
                    }
                    calc._prm[0] = ConvertVariable(ratio.MinValue, dataType, context);
                    // dataType is reset to Float before the second operand, so the first operand's
                    // variable type does not carry over to the maximum.
                    dataType = DataType.Float;
                    if (ratio.MaxValue.VariableType == VariableType.Variable)
                    {
                        dataType = ratio.MaxValue.Variable.DataType.Value;
                    }
                    calc._prm[1] = ConvertVariable(ratio.MaxValue, dataType, context);
                    break;
                case NumericalComputationType.Zoom:
                    ZoomData zoom = operatorSetting.Zoom;
                    // Gain and offset follow the same rule as the ratio bounds: Float for
                    // constants, the variable's own type otherwise.
                    dataType = DataType.Float;
                    if (zoom.GainValue.VariableType == VariableType.Variable)
                    {
                        dataType = zoom.GainValue.Variable.DataType.Value;
                    }
                    calc._prm[0] = ConvertVariable(zoom.GainValue, dataType, context);
                    dataType = DataType.Float;
                    if (zoom.OffsetValue.VariableType == VariableType.Variable)
                    {
                        dataType = zoom.OffsetValue.Variable.DataType.Value;
                    }
                    calc._prm[1] = ConvertVariable(zoom.OffsetValue, dataType, context);
                    break;
                case NumericalComputationType.LogicOperation:
                    LogicOperatorData logic = operatorSetting.LogicOperator;
                    // Logic constants default to UInt32, not Float, so a constant mask is
                    // converted as an unsigned integer unless a variable supplies its own type.
                    dataType = DataType.UInt32;
                    if (logic.LogicValue.VariableType == VariableType.Variable)
                    {
                        dataType = logic.LogicValue.Variable.DataType.Value;
                    }
                    calc._prm[0] = ConvertVariable(logic.LogicValue, dataType, context);
                    break;
                case NumericalComputationType.Displacement:
                    // The shift amount is a byte and is widened into the item's own DataType, so
                    // the count has the same Var type as the shifted value. For example, an Int16
                    // item with offset 3 yields an Int16 Var holding 3.
                    byte offset = operatorSetting.Offset.OffSetValue;
                    DataType valueType = settingData.DataType;
                    switch (valueType)
                    {
                        case DataType.UInt16:
                        case DataType.BCD16:
                        case DataType.Hex16:
                        case DataType.Binary16:
                            calc._prm[0] = ValueConverter2.ToVarFromUInt16(offset);
                            break;
                        case DataType.Int16:
                            calc._prm[0] = ValueConverter2.ToVarFromInt16(offset);
                            break;
                        case DataType.UInt32:
                        case DataType.BCD32:
                        case DataType.Hex32:
                        case DataType.Binary32:
                            calc._prm[0] = ValueConverter2.ToVarFromUInt32(offset);
                            break;
                        case DataType.Int32:
                            calc._prm[0] = ValueConverter2.ToVarFromInt32(offset);
                            break;
                        case DataType.Float:
                            calc._prm[0] = ValueConverter2.ToVarFromSingle(offset);
                            break;
                        case DataType.Double:
                            calc._prm[0] = ValueConverter2.ToVarFromDouble(offset);
                            break;
                        default:
                            // The 64-bit integer types and any other DataType fall here and throw
                            // InvalidEnumArgumentException naming the enum type and value.
                            throw new InvalidEnumArgumentException("unknown type:" + valueType.GetType().ToString() + "." + valueType.ToString());
                    }
                    break;
                case NumericalComputationType.SubMacro:
                    break;
                default:
                    // Any other ComputationType has already thrown in GetFlags, so this throw is
                    // reached only if the two switches come to list different cases.
                    throw new InvalidOperationException("ComputationType数据异常:" + operatorSetting.ComputationType.ToString());
            }
            return calc;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DataCalc BuildNormalDataCalc(this object normal, object context)
        {
            // Mirrors BuildDataCalc case for case but reads the operator and DataType from the
            // normal-data model. It too returns null when no operator is used, and a change to one
            // parameter layout needs the same change in the other.
            NumericCharNormalData normalData = (NumericCharNormalData)normal;
            NumericOperatorData operatorData = normalData.NumericOperator;
            if (!operatorData.UseNumericalOperator)
            {
                return null;
            }
            NumericOperatorSettingData operatorSetting = operatorData.NumericOperator;
            DataCalc calc = new DataCalc()
            {
                _flag = GetFlags(operatorSetting),
            };
            DataType dataType;
            switch (operatorSetting.ComputationType)
            {
                case NumericalComputationType.RatioTransformation:
                    RatioConversionData ratio = operatorSetting.RatioConversion;
                    dataType = DataType.Float;
                    if (ratio.MinValue.VariableType == VariableType.Variable)
                    {
                        dataType = ratio.MinValue.Variable.DataType.Value;
                    }
                    calc._prm[0] = ConvertVariable(ratio.MinValue, dataType, context);
                    dataType = DataType.Float;
                    if (ratio.MaxValue.VariableType == VariableType.Variable)
                    {
                        dataType = ratio.MaxValue.Variable.DataType.Value;
                    }
                    calc._prm[1] = ConvertVariable(ratio.MaxValue, dataType, context);
                    break;
                case NumericalComputationType.Zoom:
                    ZoomData zoom = operatorSetting.Zoom;
                    dataType = DataType.Float;
                    if (zoom.GainValue.VariableType == VariableType.Variable)
                    {
                        dataType = zoom.GainValue.Variable.DataType.Value;
                    }
                    calc._prm[0] = ConvertVariable(zoom.GainValue, dataType, context);
                    dataType = DataType.Float;
                    if (zoom.OffsetValue.VariableType == VariableType.Variable)
                    {
                        dataType = zoom.OffsetValue.Variable.DataType.Value;
                    }
                    calc._prm[1] = ConvertVariable(zoom.OffsetValue, dataType, context);
                    break;
                case NumericalComputationType.LogicOperation:
                    LogicOperatorData logic = operatorSetting.LogicOperator;
                    dataType = DataType.UInt32;
                    if (logic.LogicValue.VariableType == VariableType.Variable)
                    {
                        dataType = logic.LogicValue.Variable.DataType.Value;
                    }
                    calc._prm[0] = ConvertVariable(logic.LogicValue, dataType, context);
                    break;
                case NumericalComputationType.Displacement:
                    byte offset = operatorSetting.Offset.OffSetValue;
                    // The Int32 and Int16 cases are listed in a different order from BuildDataCalc
                    // but map to the same converters.
                    DataType valueType = normalData.DataType;
                    switch (valueType)
                    {
                        case DataType.UInt16:
                        case DataType.BCD16:
                        case DataType.Hex16:
                        case DataType.Binary16:
                            calc._prm[0] = ValueConverter2.ToVarFromUInt16(offset);
                            break;
                        case DataType.Int32:
                            calc._prm[0] = ValueConverter2.ToVarFromInt32(offset);
                            break;
                        case DataType.UInt32:
                        case DataType.BCD32:
                        case DataType.Hex32:
                        case DataType.Binary32:
                            calc._prm[0] = ValueConverter2.ToVarFromUInt32(offset);
                            break;
                        case DataType.Int16:
                            calc._prm[0] = ValueConverter2.ToVarFromInt16(offset);
                            break;
                        case DataType.Float:
                            calc._prm[0] = ValueConverter2.ToVarFromSingle(offset);
                            break;
                        case DataType.Double:
                            calc._prm[0] = ValueConverter2.ToVarFromDouble(offset);
                            break;
                        default:
                            throw new InvalidEnumArgumentException("unknown type:" + valueType.GetType().ToString() + "." + valueType.ToString());
                    }
                    break;
                case NumericalComputationType.SubMacro:
                    break;
                default:
                    throw new InvalidOperationException("ComputationType数据异常:" + operatorSetting.ComputationType.ToString());
            }
            return calc;
        }

        /// <summary>
        /// Computation kind goes in the low bits (ratio 0, zoom 1, logic 2, offset 3). The logic
        /// operator adds 16 for Or or 32 for Xor, and a right shift adds 256. For example, Xor
        /// gives 2|32 = 34 and a right shift gives 3|256 = 259. SubMacro also yields 0, the same as
        /// ratio, so the two differ only in which parameters are filled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static uint GetFlags(object setting)
        {
            NumericOperatorSettingData operatorSetting = (NumericOperatorSettingData)setting;
            uint flags = 0u;
            // Each kind's base value fits in the low two bits. The sub-option bits 16, 32 and 256
            // sit above them, so they never collide with the kind.
            switch (operatorSetting.ComputationType)
            {
                case NumericalComputationType.RatioTransformation:
                    flags |= 0u;
                    break;
                case NumericalComputationType.Zoom:
                    flags |= 1u;
                    break;
                case NumericalComputationType.LogicOperation:
                    flags |= 2u;
                    // AND adds nothing, so an AND logic operation yields just 2.
                    NumericalLogicType logicType = operatorSetting.LogicOperator.LogicType;
                    switch (logicType)
                    {
                        case NumericalLogicType.AND:
                            flags |= 0u;
                            break;
                        case NumericalLogicType.OR:
                            flags |= 16u;
                            break;
                        case NumericalLogicType.XOR:
                            flags |= 32u;
                            break;
                        default:
                            throw new InvalidOperationException("LogicType数据异常:" + logicType.ToString());
                    }
                    break;
                case NumericalComputationType.Displacement:
                    flags |= 3u;
                    // A left shift adds nothing and gives 3. An unrecognised direction throws
                    // rather than defaulting to left.
                    OffSetType offsetType = operatorSetting.Offset.OffSetValueType;
                    switch (offsetType)
                    {
                        case OffSetType.Left:
                            flags |= 0u;
                            break;
                        case OffSetType.Right:
                            flags |= 256u;
                            break;
                        default:
                            throw new InvalidOperationException("移位方向数据异常:" + offsetType.ToString());
                    }
                    break;
                case NumericalComputationType.SubMacro:
                    break;
                default:
                    throw new InvalidOperationException("ComputationType数据异常:" + operatorSetting.ComputationType.ToString());
            }
            return flags;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Var ConvertNumericCharVar(NumericCharValueType valueType, NumericCharDataType dataType, double constant, object variable, object tempStore, object projectBuilder, object addressLabelService, object projectService, object tagLibraryUpdater)
        {
            // Picks a Var from either the constant or the address. The argument not selected by
            // valueType is ignored.
            Var result;
            switch (valueType)
            {
                case NumericCharValueType.Constant:
                    // BCD, Hex and Binary share the unsigned converter of their width. A constant
                    // of 18 stored as BCD16, Hex16 or Binary16 yields the same UInt16 Var.
                    switch (dataType)
                    {
                        case NumericCharDataType.Uint16:
                            // Convert.ToUInt16 rounds the double to the nearest integer, ties to
                            // even, and throws OverflowException outside 0..65535. The other
                            // integer cases behave the same within their own ranges.
                            result = ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(constant));
                            break;
                        case NumericCharDataType.Uint32:
                            result = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(constant));
                            break;
                        case NumericCharDataType.Int16:
                            result = ValueConverter2.ToVarFromInt16(Convert.ToInt16(constant));
                            break;
                        case NumericCharDataType.BCD16:
                            result = ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(constant));
                            break;
                        case NumericCharDataType.Int32:
                            result = ValueConverter2.ToVarFromInt32(Convert.ToInt32(constant));
                            break;
                        case NumericCharDataType.BCD32:
                            result = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(constant));
                            break;
                        case NumericCharDataType.Hex16:
                            result = ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(constant));
                            break;
                        case NumericCharDataType.Hex32:
                            result = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(constant));
                            break;
                        case NumericCharDataType.Binary16:
                            result = ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(constant));
                            break;
                        case NumericCharDataType.Binary32:
                            result = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(constant));
                            break;
                        case NumericCharDataType.Float:
                            // Float narrows the double, so a constant such as 0.1 is kept only to
                            // single precision.
                            result = ValueConverter2.ToVarFromSingle(Convert.ToSingle(constant));
                            break;
                        case NumericCharDataType.Double:
                            result = ValueConverter2.ToVarFromDouble(Convert.ToDouble(constant));
                            break;
                        default:
                            throw new InvalidOperationException("DataType异常" + dataType.ToString());
                    }
                    break;
                case NumericCharValueType.Variable:
                    // A variable returns straight from the address compiler without reference to
                    // dataType. The five service arguments are forwarded unchanged and in order.
                    return AddressCompiler.RegisterCompiler.BuildAddressValue(variable, tempStore, projectBuilder, addressLabelService, projectService, tagLibraryUpdater);
                default:
                    throw new InvalidOperationException("数字字符的数值类型数据异常:" + valueType.ToString());
            }
            return result;
        }

        /// <summary>
        /// Makes the same constant-or-address choice as ConvertNumericCharVar but is keyed by
        /// DataType, which adds the 64-bit integer types. Convert.ToInt64 and ToUInt64 round the
        /// double the same way and throw OverflowException out of range. A double cannot hold every
        /// integer above 2^53, so very large 64-bit constants may already be inexact before
        /// conversion.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Var ConvertDataTypeVar(NumericCharValueType valueType, DataType dataType, double constant, object variable, object tempStore, object projectBuilder, object addressLabelService, object projectService, object tagLibraryUpdater)
        {
            Var result;
            switch (valueType)
            {
                case NumericCharValueType.Constant:
                    switch (dataType)
                    {
                        case DataType.Int16:
                            result = ValueConverter2.ToVarFromInt16(Convert.ToInt16(constant));
                            break;
                        case DataType.UInt16:
                            result = ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(constant));
                            break;
                        case DataType.Int32:
                            result = ValueConverter2.ToVarFromInt32(Convert.ToInt32(constant));
                            break;
                        case DataType.UInt32:
                            result = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(constant));
                            break;
                        case DataType.BCD32:
                            result = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(constant));
                            break;
                        case DataType.Float:
                            result = ValueConverter2.ToVarFromSingle(Convert.ToSingle(constant));
                            break;
                        case DataType.Double:
                            result = ValueConverter2.ToVarFromDouble(Convert.ToDouble(constant));
                            break;
                        case DataType.BCD16:
                            result = ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(constant));
                            break;
                        case DataType.Binary16:
                            result = ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(constant));
                            break;
                        case DataType.Hex16:
                            result = ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(constant));
                            break;
                        case DataType.Hex32:
                            result = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(constant));
                            break;
                        case DataType.Binary32:
                            result = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(constant));
                            break;
                        case DataType.UInt64:
                            result = ValueConverter2.ToVarFromUInt64(Convert.ToUInt64(constant));
                            break;
                        case DataType.Int64:
                            result = ValueConverter2.ToVarFromInt64(Convert.ToInt64(constant));
                            break;
                        default:
                            throw new InvalidOperationException("DataType异常" + dataType.ToString());
                    }
                    break;
                // The AddressModel passed in is changed in place: its DataType is overwritten with
                // dataType before compiling, so the caller's model keeps that type afterwards. Any
                // object that is not an AddressModel throws InvalidCastException here.
                case NumericCharValueType.Variable:
                    ((AddressModel)variable).DataType = dataType;
                    return AddressCompiler.RegisterCompiler.BuildAddressValue(variable, tempStore, projectBuilder, addressLabelService, projectService, tagLibraryUpdater);
                default:
                    throw new InvalidOperationException("数字字符的数值类型数据异常:" + valueType.ToString());
            }
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetFormatSpecifier(DataType dataType)
        {
            // Returns a printf-style specifier. BCD shares %u with the unsigned types, so the
            // specifier alone does not tell them apart. Any DataType not listed throws
            // InvalidOperationException instead of falling back.
            switch (dataType)
            {
                case DataType.Int16:
                    return "%d";
                case DataType.UInt16:
                    return "%u";
                case DataType.Int32:
                    return "%d";
                case DataType.UInt32:
                    return "%u";
                case DataType.BCD16:
                    return "%u";
                case DataType.BCD32:
                    return "%u";
                case DataType.Hex16:
                    return "%x";
                case DataType.Hex32:
                    return "%x";
                case DataType.Binary16:
                    return "%b";
                case DataType.Binary32:
                    return "%b";
                case DataType.Float:
                    return "%f";
                case DataType.Double:
                    return "%lf";
                case DataType.Int64:
                    return "%lld";
                case DataType.UInt64:
                    return "%llu";
                default:
                    throw new InvalidOperationException("NumericCharDataType数据异常" + dataType.ToString());
            }
        }

        /// <summary>
        /// The context must be an IBuildContext, otherwise the cast throws.
        /// </summary>
        private static HmiServiceContainer GetServices(object context)
        {
            return ((IBuildContext)context).Services;
        }

        /// <summary>
        /// Unlike ConvertNumericCharVar, constants and variables both go to the variable converter,
        /// which receives the whole operand object together with the chosen dataType. The service
        /// container is resolved afresh on each call.
        /// </summary>
        private static Var ConvertVariable(object value, DataType dataType, object context)
        {
            HmiServiceContainer services = GetServices(context);
            return VariableValueConversion.VariableConverter.ConvertVariableData(value, dataType, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false, false);
        }
    }
}
