/*
 * Converts a numeric character part's design-time settings into device-file structures.
 * CreateNumericCharSetting turns the number format's limit options into a NumericCharSetting, and
 * CreateNumericOperatorSetting turns its operator options into a NumericOperatorSetting. Both read
 * the design models through small accessors that cast plain object arguments to the model types.
 * They also take the channel, device, address-label and license services from the build context's
 * AppServices, so that variable operands can be bound through BindingFactory. Constant operands
 * are converted from double to the width their data type names and wrapped by ValueConverter. Flag
 * words are built by OR-ing fixed bits, and enum values outside the handled cases throw instead of
 * taking a default.
 */
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumberFormat;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Logic;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Offset;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Ratio;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Zoom;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DataType = FenviDor.Hmi.DataType;

namespace ConversionHost
{
    /// <summary>
    /// Static and stateless. Every entry point takes its inputs as object and casts them in the
    /// accessors below. Passing the wrong model type therefore fails with InvalidCastException at
    /// the first accessor that reads it.
    /// </summary>
    internal static class NumericCharDesignConverter
    {
        /// <summary>
        /// 数字字符（数值限制）转换为设备文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static M8nqXJgLgQqGWfJmr7c.NumericCharSetting CreateNumericCharSetting(this object numberFormat, object context)
        {
            // The method returns null when numerical limits are off, and in that case nothing else
            // in the format or the context is read.
            M8nqXJgLgQqGWfJmr7c.NumericCharSetting setting = null;
            if (!HasNumericalLimit(numberFormat))
            {
                return setting;
            }

            // Services and the local device are fetched only after the limit check. The device
            // service is used twice: here to find the local device, and again as the
            // device-service argument of each value builder.
            object services = GetServices(context);
            // The local device supplies ColorBits and ReverseColor, which ToDeviceColor uses to
            // encode both limit colours for this device.
            ILocalDevice localDevice = (ILocalDevice)GetLocalDevice2(GetAZnValue(services));
            setting = new M8nqXJgLgQqGWfJmr7c.NumericCharSetting();
            // Example: a lower-lower limit that twinkles plus an upper limit that does not gives
            // 4|1|8 = 13 from ComputeLimitTwinkleBits. That value is OR-ed into whatever the
            // constructor left in bhgeOya1bp.
            setting.bhgeOya1bp |= GetLimitTwinkleBits(numberFormat);
            // Minimum and maximum share the format's NumericCharDataType. A constant of 10.6 with
            // UnsignedShortDecimal is rounded to 11, while a negative constant for an unsigned
            // type throws OverflowException from Convert. The services are passed in channel,
            // device, address-label, license order to match CreateNumericCharValue's parameters.
            setting.QFmeBPVtJs = BuildNumericCharValue(GetMinValueType(numberFormat), GetDataType(numberFormat), GetMinValueConstant(numberFormat), GetMinValueVariable(numberFormat), GetForegroundColor(services), GetAZnValue(services), GetBackgroundColor(services), GetBlinkColor(services));
            setting.G5OegxVtpW = BuildNumericCharValue(GetMaxValueType(numberFormat), GetDataType(numberFormat), GetMaxValueConstant(numberFormat), GetMaxValueVariable(numberFormat), GetForegroundColor(services), GetAZnValue(services), GetBackgroundColor(services), GetBlinkColor(services));
            // The colour pair is built only when the lower-lower limit flag is set; otherwise
            // W6jezhrYCN keeps its constructed value. Both colour slots receive the same converted
            // LowerLimitColor, and SxyAfSWK5O is fixed at 1.
            if (HasLowerLowerLimit(numberFormat))
            {
                setting.W6jezhrYCN = new StyleEffects.ColorPair
                {
                    SxyAfSWK5O = 1u,
                    j1kAdZyoG7 = ToDeviceColor(GetLowerLimitColor(numberFormat), GetColorBits(localDevice), GetReverseColor(localDevice)),
                    k4yA2sUh5Q = ToDeviceColor(GetLowerLimitColor(numberFormat), GetColorBits(localDevice), GetReverseColor(localDevice))
                };
            }
            // Mirrors the lower-limit block. Only an enabled upper-limit check creates B0E4ox3ExX,
            // and both of its slots get the converted UpperLimitColor.
            if (IsExceedUpperLimit(numberFormat))
            {
                setting.B0E4ox3ExX = new StyleEffects.ColorPair
                {
                    SxyAfSWK5O = 1u,
                    j1kAdZyoG7 = ToDeviceColor(GetUpperLimitColor(numberFormat), GetColorBits(localDevice), GetReverseColor(localDevice)),
                    k4yA2sUh5Q = ToDeviceColor(GetUpperLimitColor(numberFormat), GetColorBits(localDevice), GetReverseColor(localDevice))
                };
            }
            // Both fields are set to the fixed value 5 whenever a setting is produced, whatever
            // the format holds.
            setting.KXM4loa0kD = 5u;
            setting.GIH49iRDUd = 5u;
            return setting;
        }

        /// <summary>
        /// Builds a flag word in which 4 and 8 mark that the lower-lower and upper limit checks are
        /// on, and 1 and 2 mark twinkling for each. A twinkle bit is set only inside its limit's
        /// branch, so twinkle-on-lower with the lower limit off yields 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint ComputeLimitTwinkleBits(object numberFormat)
        {
            uint bits = 0u;
            if (HasLowerLowerLimit(numberFormat))
            {
                bits |= 4u;
                if (IsTwinkleWhenLowerLimit(numberFormat))
                {
                    bits |= 1u;
                }
            }
            // Example: only the upper limit enabled, with twinkling, gives 8|2 = 10.
            if (IsExceedUpperLimit(numberFormat))
            {
                bits |= 8u;
                if (IsTwinkleWhenUpperLimit(numberFormat))
                {
                    bits |= 2u;
                }
            }
            return bits;
        }

        /// <summary>
        /// 数字字符（运算设置）转换为设备文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Ndg6sOJUk7T83LqmIuf.NumericOperatorSetting CreateNumericOperatorSetting(this object numericSetting, object context)
        {
            // Returns null when the operator is switched off, and none of the operator data is
            // read in that case.
            Ndg6sOJUk7T83LqmIuf.NumericOperatorSetting setting = null;
            if (!UsesNumericalOperator(GetNumericOperator(numericSetting)))
            {
                return setting;
            }

            // The cast throws InvalidCastException if the operator data is not
            // NumericOperatorSettingData.
            NumericOperatorSettingData operatorSetting = (NumericOperatorSettingData)GetOperatorData(GetNumericOperator(numericSetting));
            // The calculation-type flags are computed while the setting is created. An invalid
            // computation type, logic type or shift direction therefore throws here, before any
            // value slot is filled.
            setting = new Ndg6sOJUk7T83LqmIuf.NumericOperatorSetting { FQoGxK43KL = GetOffsetBits(operatorSetting) };
            // Each computation fills slots of the array returned by COpGMNHBZm. Ratio conversion
            // and zoom fill slots 0 and 1, logic and offset fill only slot 0, and None leaves the
            // array untouched.
            switch (GetComputationType(operatorSetting))
            {
                case NumericalComputationType.RatioConversion:
                    {
                        // A constant ratio operand is formatted as Float. A variable operand uses
                        // its address's own DataType, which must be present, because
                        // Nullable.Value throws InvalidOperationException when it is null.
                        DataType minValueDataType = DataType.Float;
                        if (GetVariableType(GetMinValue(GetRatioConversion(operatorSetting))) == VariableType.Variable)
                        {
                            DataType? variableDataType = ((AddressData)GetVariable(GetMinValue(GetRatioConversion(operatorSetting)))).DataType;
                            minValueDataType = variableDataType.Value;
                        }
                        // Services are fetched inside the cases that format operands; Offset and
                        // None never read them.
                        object services = GetServices(context);
                        ((object[])GetValueArray(setting))[0] = TNN25xRoiRuI4xu7mh4.ValueFormatter.bqDIZ11SRT(GetMinValue(GetRatioConversion(operatorSetting)), minValueDataType, GetForegroundColor(services), GetAZnValue(services), GetBackgroundColor(services), GetBlinkColor(services), false, false);

                        // The maximum applies the same rule on its own, so minimum and maximum can
                        // end up with different types, such as a Float constant minimum and a
                        // word-variable maximum.
                        DataType maxValueDataType = DataType.Float;
                        if (GetVariableType(GetMaxValue(GetRatioConversion(operatorSetting))) == VariableType.Variable)
                        {
                            DataType? variableDataType = ((AddressData)GetVariable(GetMaxValue(GetRatioConversion(operatorSetting)))).DataType;
                            maxValueDataType = variableDataType.Value;
                        }
                        ((object[])GetValueArray(setting))[1] = TNN25xRoiRuI4xu7mh4.ValueFormatter.bqDIZ11SRT(GetMaxValue(GetRatioConversion(operatorSetting)), maxValueDataType, GetForegroundColor(services), GetAZnValue(services), GetBackgroundColor(services), GetBlinkColor(services), false, false);
                        break;
                    }
                case NumericalComputationType.Zoom:
                    {
                        // Zoom follows the same Float-unless-variable rule, with the gain going to
                        // slot 0 and the zoom offset to slot 1.
                        DataType gainDataType = DataType.Float;
                        if (GetVariableType(GetGainValue(GetZoom(operatorSetting))) == VariableType.Variable)
                        {
                            DataType? variableDataType = ((AddressData)GetVariable(GetGainValue(GetZoom(operatorSetting)))).DataType;
                            gainDataType = variableDataType.Value;
                        }
                        object services = GetServices(context);
                        ((object[])GetValueArray(setting))[0] = TNN25xRoiRuI4xu7mh4.ValueFormatter.bqDIZ11SRT(GetGainValue(GetZoom(operatorSetting)), gainDataType, GetForegroundColor(services), GetAZnValue(services), GetBackgroundColor(services), GetBlinkColor(services), false, false);

                        DataType offsetDataType = DataType.Float;
                        if (GetVariableType(GetZoomOffsetValue(GetZoom(operatorSetting))) == VariableType.Variable)
                        {
                            DataType? variableDataType = ((AddressData)GetVariable(GetZoomOffsetValue(GetZoom(operatorSetting)))).DataType;
                            offsetDataType = variableDataType.Value;
                        }
                        ((object[])GetValueArray(setting))[1] = TNN25xRoiRuI4xu7mh4.ValueFormatter.bqDIZ11SRT(GetZoomOffsetValue(GetZoom(operatorSetting)), offsetDataType, GetForegroundColor(services), GetAZnValue(services), GetBackgroundColor(services), GetBlinkColor(services), false, false);
                        break;
                    }
                case NumericalComputationType.Logic:
                    {
                        // A constant logic operand defaults to DoubleWordDecimal rather than
                        // Float; a variable operand again takes its address's DataType.
                        DataType logicDataType = DataType.DoubleWordDecimal;
                        if (GetVariableType(GetLogicValue(GetLogicOperator(operatorSetting))) == VariableType.Variable)
                        {
                            DataType? variableDataType = ((AddressData)GetVariable(GetLogicValue(GetLogicOperator(operatorSetting)))).DataType;
                            logicDataType = variableDataType.Value;
                        }
                        object services = GetServices(context);
                        ((object[])GetValueArray(setting))[0] = TNN25xRoiRuI4xu7mh4.ValueFormatter.bqDIZ11SRT(GetLogicValue(GetLogicOperator(operatorSetting)), logicDataType, GetForegroundColor(services), GetAZnValue(services), GetBackgroundColor(services), GetBlinkColor(services), false, false);
                        break;
                    }
                case NumericalComputationType.Offset:
                    // The shift amount is a byte from OffsetData. It is widened to the numeric
                    // character's own data type, not to a type stored with the operator. For
                    // example, a shift of 3 with DoubleWordDecimalComplement is wrapped as an
                    // Int32 of 3.
                    switch (GetSettingDataType(numericSetting))
                    {
                        case DataType.SingleWordDecimal:
                        case DataType.SingleWordBcd:
                        case DataType.HexMode:
                        case DataType.BinaryMode:
                            ((object[])GetValueArray(setting))[0] = WrapUInt16(GetOffsetValue(GetOffset(operatorSetting)));
                            break;
                        case DataType.SingleWordDecimalComplement:
                            ((object[])GetValueArray(setting))[0] = WrapInt16(GetOffsetValue(GetOffset(operatorSetting)));
                            break;
                        case DataType.DoubleWordDecimal:
                        case DataType.DoubleWordBcd:
                        case DataType.DoubleHexMode:
                        case DataType.DoubleBinaryMode:
                            ((object[])GetValueArray(setting))[0] = WrapUInt32(GetOffsetValue(GetOffset(operatorSetting)));
                            break;
                        case DataType.DoubleWordDecimalComplement:
                            ((object[])GetValueArray(setting))[0] = WrapInt32(GetOffsetValue(GetOffset(operatorSetting)));
                            break;
                        case DataType.Float:
                            ((object[])GetValueArray(setting))[0] = WrapSingle(GetOffsetValue(GetOffset(operatorSetting)));
                            break;
                        case DataType.DoubleFloat:
                            ((object[])GetValueArray(setting))[0] = WrapDouble(GetOffsetValue(GetOffset(operatorSetting)));
                            break;
                        // Any data type outside the twelve listed throws
                        // InvalidEnumArgumentException. Its message reads "unknown type:", then
                        // the enum's full type name, a dot and the value's name.
                        default:
                            string prefix = "unknown type:";
                            string typeName = GetObjectType((object)GetSettingDataType(numericSetting))?.ToString();
                            string separator = ".";
                            DataType dataType = GetSettingDataType(numericSetting);
                            throw new InvalidEnumArgumentException((string)ConcatFourStrings(prefix, typeName, separator, dataType.ToString()));
                    }
                    break;
                // None adds no operand and still returns the setting with its flag word, which
                // ComputeCalculateType leaves at 0.
                case NumericalComputationType.None:
                    break;
                // ComputeCalculateType runs on the same operator data when the setting is created
                // and throws the same message for such values.
                default:
                    throw new InvalidOperationException((string)ConcatTwoStrings("ComputationType数据异常:", GetComputationType(operatorSetting).ToString()));
            }
            return setting;
        }

        /// <summary>
        /// 运算设置转换为运算类型标志
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint ComputeCalculateType(object operatorSetting)
        {
            // Builds the operator flag word. Ratio conversion and None give 0, zoom sets 1, logic
            // sets 2 plus 16 for Or or 32 for Xor, and offset sets 3 plus 256 for a right shift.
            // For example, Logic with Xor gives 34, and a right shift gives 259.
            uint calculateType = 0u;
            NumericalComputationType computationType = GetComputationType(operatorSetting);
            switch (computationType)
            {
                case NumericalComputationType.RatioConversion:
                    break;
                case NumericalComputationType.Zoom:
                    calculateType |= 1u;
                    break;
                case NumericalComputationType.Logic:
                    {
                        calculateType |= 2u;
                        NumericalLogicType logicType = GetLogicType(GetLogicOperator(operatorSetting));
                        switch (logicType)
                        {
                            // And adds nothing, so a plain And operator yields 2.
                            case NumericalLogicType.And:
                                break;
                            case NumericalLogicType.Or:
                                calculateType |= 16u;
                                break;
                            case NumericalLogicType.Xor:
                                calculateType |= 32u;
                                break;
                            // Any logic type other than And, Or and Xor throws, with the enum
                            // value appended to the message.
                            default:
                                throw new InvalidOperationException((string)ConcatTwoStrings("LogicType数据异常:", GetLogicType(GetLogicOperator(operatorSetting)).ToString()));
                        }
                        break;
                    }
                case NumericalComputationType.Offset:
                    {
                        calculateType |= 3u;
                        OffSetType offSetType = GetOffSetValueType(GetOffset(operatorSetting));
                        // A left shift keeps the word at 3. A direction other than Left or Right
                        // reaches the throw below.
                        if (offSetType == OffSetType.Left)
                        {
                            break;
                        }
                        if (offSetType == OffSetType.Right)
                        {
                            calculateType |= 256u;
                            break;
                        }
                        string message = "移位方向数据异常:";
                        OffSetType currentType = GetOffSetValueType(GetOffset(operatorSetting));
                        throw new InvalidOperationException((string)ConcatTwoStrings(message, currentType.ToString()));
                    }
                case NumericalComputationType.None:
                    break;
                default:
                    throw new InvalidOperationException((string)ConcatTwoStrings("ComputationType数据异常:", GetComputationType(operatorSetting).ToString()));
            }
            return calculateType;
        }

        /// <summary>
        /// 数字字符数值转换
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static I9HdLWBuEOFpegLxgii.DataValue CreateNumericCharValue(NumericCharValueType valueType, NumericCharDataType dataType, double constant, object variable, object channelService, object deviceService, object addressLabelService, object licenseService)
        {
            // Constants are converted from double by Convert, which rounds to the nearest integer
            // with ties to even and throws OverflowException outside the target range. For
            // UnsignedShortDecimal, 2.5 gives 2, 3.5 gives 4 and 70000 throws.
            if (valueType == NumericCharValueType.Constant)
            {
                // BCD, hex and binary types share the unsigned storage of their word size; only
                // the signed decimal types go to Int16 or Int32.
                switch (dataType)
                {
                    case NumericCharDataType.UnsignedShortDecimal:
                    case NumericCharDataType.UnsignedShortBcd:
                    case NumericCharDataType.UnsignedShortHex:
                    case NumericCharDataType.UnsignedShortBinary:
                        return (I9HdLWBuEOFpegLxgii.DataValue)WrapUInt16(ToUInt16(constant));
                    case NumericCharDataType.UnsignedIntDecimal:
                    case NumericCharDataType.UnsignedIntBcd:
                    case NumericCharDataType.UnsignedIntHex:
                    case NumericCharDataType.UnsignedIntBinary:
                        return (I9HdLWBuEOFpegLxgii.DataValue)WrapUInt32(ToUInt32(constant));
                    case NumericCharDataType.SignedShortDecimal:
                        return (I9HdLWBuEOFpegLxgii.DataValue)WrapInt16(ToInt16(constant));
                    case NumericCharDataType.SignedIntDecimal:
                        return (I9HdLWBuEOFpegLxgii.DataValue)WrapInt32(ToInt32(constant));
                    case NumericCharDataType.Float:
                        // Narrowing from double to float can lose precision beyond float's range
                        // of digits.
                        return (I9HdLWBuEOFpegLxgii.DataValue)WrapSingle(ToSingle(constant));
                    case NumericCharDataType.DoubleFloat:
                        return (I9HdLWBuEOFpegLxgii.DataValue)WrapDouble(ToDouble(constant));
                    default:
                        throw new InvalidOperationException((string)ConcatTwoStrings("DataType异常", dataType.ToString()));
                }
            }
            // Only Constant and Variable are accepted; any other value type throws with its name
            // in the message.
            if (valueType != NumericCharValueType.Variable)
            {
                throw new InvalidOperationException((string)ConcatTwoStrings("数字字符的数值类型数据异常:", valueType.ToString()));
            }
            // Variables are bound through BindingFactory with the four services. Unlike
            // CreateNumericCharValueForDataType, this path leaves the variable's data type as it
            // is.
            return (I9HdLWBuEOFpegLxgii.DataValue)CreateNumericCharPart(variable, channelService, deviceService, addressLabelService, licenseService);
        }

        /// <summary>
        /// 基本设置转换
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static I9HdLWBuEOFpegLxgii.DataValue CreateNumericCharValueForDataType(NumericCharValueType valueType, DataType dataType, double constant, object variable, object channelService, object deviceService, object addressLabelService, object licenseService)
        {
            // Same conversion as CreateNumericCharValue, but keyed by DataType. Here the
            // complement types are the signed ones: SingleWordDecimalComplement goes to Int16 and
            // DoubleWordDecimalComplement to Int32.
            if (valueType == NumericCharValueType.Constant)
            {
                switch (dataType)
                {
                    case DataType.SingleWordDecimal:
                    case DataType.SingleWordBcd:
                    case DataType.HexMode:
                    case DataType.BinaryMode:
                        return (I9HdLWBuEOFpegLxgii.DataValue)WrapUInt16(ToUInt16(constant));
                    case DataType.SingleWordDecimalComplement:
                        return (I9HdLWBuEOFpegLxgii.DataValue)WrapInt16(ToInt16(constant));
                    case DataType.DoubleWordDecimal:
                    case DataType.DoubleWordBcd:
                    case DataType.DoubleHexMode:
                    case DataType.DoubleBinaryMode:
                        return (I9HdLWBuEOFpegLxgii.DataValue)WrapUInt32(ToUInt32(constant));
                    case DataType.DoubleWordDecimalComplement:
                        return (I9HdLWBuEOFpegLxgii.DataValue)WrapInt32(ToInt32(constant));
                    case DataType.Float:
                        return (I9HdLWBuEOFpegLxgii.DataValue)WrapSingle(ToSingle(constant));
                    case DataType.DoubleFloat:
                        return (I9HdLWBuEOFpegLxgii.DataValue)WrapDouble(ToDouble(constant));
                    default:
                        throw new InvalidOperationException((string)ConcatTwoStrings("DataType异常", dataType.ToString()));
                }
            }
            if (valueType != NumericCharValueType.Variable)
            {
                throw new InvalidOperationException((string)ConcatTwoStrings("数字字符的数值类型数据异常:", valueType.ToString()));
            }
            // Writes dataType onto the variable's AddressModel before binding, so the caller's
            // address object is changed in place and the binding sees the new type. The variable
            // must be an AddressModel.
            SetDataType(variable, dataType);
            return (I9HdLWBuEOFpegLxgii.DataValue)CreateNumericCharPart(variable, channelService, deviceService, addressLabelService, licenseService);
        }

        /// <summary>
        /// 数字字符的数据类型转化为格式化字符
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDataTypeFormatSpecifier(DataType dataType)
        {
            // Maps each data type to a printf-style specifier. Complement types use %d, plain
            // decimal and BCD use %u, hex types use %x, binary types use %b and both float types
            // use %f. Word size never changes the result.
            switch (dataType)
            {
                case DataType.SingleWordDecimalComplement:
                    return "%d";
                case DataType.SingleWordDecimal:
                    return "%u";
                case DataType.DoubleWordDecimalComplement:
                    return "%d";
                case DataType.DoubleWordDecimal:
                    return "%u";
                case DataType.SingleWordBcd:
                    return "%u";
                case DataType.DoubleWordBcd:
                    return "%u";
                case DataType.HexMode:
                    return "%x";
                case DataType.DoubleHexMode:
                    return "%x";
                case DataType.BinaryMode:
                    return "%b";
                case DataType.DoubleBinaryMode:
                    return "%b";
                case DataType.Float:
                    return "%f";
                case DataType.DoubleFloat:
                    return "%f";
                // Values outside the twelve cases throw instead of getting a default specifier.
                default:
                    throw new InvalidOperationException((string)ConcatTwoStrings("NumericCharDataType数据异常", dataType.ToString()));
            }
        }

        /// <summary>
        /// Gate for CreateNumericCharSetting: when this is false, no other format property is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasNumericalLimit(object numberFormat)
        {
            return ((NumericCharNumberFormatPropertyModel)numberFormat).IsNumericalLimit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            // Throws InvalidCastException unless the context is a BuildContexts.ServiceContainer.
            return ((BuildContexts.ServiceContainer)context).Services;
        }

        /// <summary>
        /// Returns the DeviceService. It is used both to find the local device and as the
        /// device-service argument of value binding.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAZnValue(object services)
        {
            return ((ServiceHost.AppServices)services).DeviceService;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalDevice2(object deviceService)
        {
            // Asks the device service for the local device, whose colour settings drive
            // ToDeviceColor.
            return ((IReadonlyDeviceService)deviceService).GetLocalDevice();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetLimitTwinkleBits(object numberFormat)
        {
            return ComputeLimitTwinkleBits(numberFormat);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static NumericCharValueType GetMinValueType(object numberFormat)
        {
            return ((NumericCharNumberFormatPropertyModel)numberFormat).MinValueType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static NumericCharDataType GetDataType(object numberFormat)
        {
            return ((NumericCharNumberFormatPropertyModel)numberFormat).DataType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetMinValueConstant(object numberFormat)
        {
            return ((NumericCharNumberFormatPropertyModel)numberFormat).MinValueConstant;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMinValueVariable(object numberFormat)
        {
            return ((NumericCharNumberFormatPropertyModel)numberFormat).MinValueVariable;
        }

        /// <summary>
        /// Returns the ChannelService, which fills the channel-service argument of value binding.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetForegroundColor(object services)
        {
            return ((ServiceHost.AppServices)services).ChannelService;
        }

        /// <summary>
        /// Returns the AddressLabelService, passed as the address-label argument of value binding.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBackgroundColor(object services)
        {
            return ((ServiceHost.AppServices)services).AddressLabelService;
        }

        /// <summary>
        /// Returns the LicenseService, passed as the license argument of value binding.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBlinkColor(object services)
        {
            return ((ServiceHost.AppServices)services).LicenseService;
        }

        /// <summary>
        /// Forwards unchanged to CreateNumericCharValue, so the minimum and maximum limits follow
        /// the NumericCharDataType conversion rules.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BuildNumericCharValue(NumericCharValueType valueType, NumericCharDataType dataType, double constant, object variable, object channelService, object deviceService, object addressLabelService, object licenseService)
        {
            return CreateNumericCharValue(valueType, dataType, constant, variable, channelService, deviceService, addressLabelService, licenseService);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static NumericCharValueType GetMaxValueType(object numberFormat)
        {
            return ((NumericCharNumberFormatPropertyModel)numberFormat).MaxValueType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetMaxValueConstant(object numberFormat)
        {
            return ((NumericCharNumberFormatPropertyModel)numberFormat).MaxValueConstant;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMaxValueVariable(object numberFormat)
        {
            return ((NumericCharNumberFormatPropertyModel)numberFormat).MaxValueVariable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasLowerLowerLimit(object numberFormat)
        {
            return ((NumericCharNumberFormatPropertyModel)numberFormat).IsLowerLowerLimit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLowerLimitColor(object numberFormat)
        {
            return ((NumericCharNumberFormatPropertyModel)numberFormat).LowerLimitColor;
        }

        /// <summary>
        /// ColorBits and ReverseColor together select the device colour encoding in ToDeviceColor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object localDevice)
        {
            return ((ILocalDevice)localDevice).ColorBits;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetReverseColor(object localDevice)
        {
            return ((ILocalDevice)localDevice).ReverseColor;
        }

        /// <summary>
        /// The colour must be a string, or the cast throws. ColorHelper.ToColor receives it
        /// together with the device's colour depth and reverse flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToDeviceColor(object color, int colorBits, bool reverseColor)
        {
            return Torvoto.Presentation.ColorHelper.ToColor((string)color, colorBits, reverseColor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsExceedUpperLimit(object numberFormat)
        {
            return ((NumericCharNumberFormatPropertyModel)numberFormat).IsExceedUpperLimit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUpperLimitColor(object numberFormat)
        {
            return ((NumericCharNumberFormatPropertyModel)numberFormat).UpperLimitColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsTwinkleWhenLowerLimit(object numberFormat)
        {
            return ((NumericCharNumberFormatPropertyModel)numberFormat).IsTwinkleWhenLowerLimit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsTwinkleWhenUpperLimit(object numberFormat)
        {
            return ((NumericCharNumberFormatPropertyModel)numberFormat).IsTwinkleWhenUpperLimit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNumericOperator(object numericSetting)
        {
            return ((NumericCharNumericSettingData)numericSetting).NumericOperator;
        }

        /// <summary>
        /// When this is false, CreateNumericOperatorSetting returns null without reading the
        /// operator data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool UsesNumericalOperator(object operatorData)
        {
            return ((NumericOperatorData)operatorData).UseNumericalOperator;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOperatorData(object operatorData)
        {
            return ((NumericOperatorData)operatorData).NumericOperator;
        }

        /// <summary>
        /// Returns the calculation-type flag word from ComputeCalculateType, which is stored in
        /// FQoGxK43KL.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetOffsetBits(object operatorSetting)
        {
            return ComputeCalculateType(operatorSetting);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static NumericalComputationType GetComputationType(object operatorSetting)
        {
            return ((NumericOperatorSettingData)operatorSetting).ComputationType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DataType GetSettingDataType(object numericSetting)
        {
            // The numeric character's own data type; the Offset case uses it to pick the width of
            // the shift value.
            return ((NumericCharNumericSettingData)numericSetting).DataType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetValueArray(object setting)
        {
            // Callers cast the result to object[] and write index 0, plus index 1 for ratio
            // conversion and zoom.
            return ((Ndg6sOJUk7T83LqmIuf.NumericOperatorSetting)setting).COpGMNHBZm();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOffset(object operatorSetting)
        {
            return ((NumericOperatorSettingData)operatorSetting).Offset;
        }

        /// <summary>
        /// The shift amount is a byte, so it lies between 0 and 255 and widens to every target type
        /// without overflow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte GetOffsetValue(object offset)
        {
            return ((OffsetData)offset).OffSetValue;
        }

        /// <summary>
        /// Each Wrap helper hands one typed value to its own ValueConverter method. The constant
        /// paths cast the result to DataValue, and the Offset path stores it in the value array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object WrapUInt16(ushort value)
        {
            return k2NQIVfj1eh4ZMrRbo.ValueConverter.aFX1XP8OCU(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object WrapUInt32(uint value)
        {
            return k2NQIVfj1eh4ZMrRbo.ValueConverter.ATW1tpM3sd(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object WrapInt32(int value)
        {
            return k2NQIVfj1eh4ZMrRbo.ValueConverter.Iip1PC0JC5(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object WrapSingle(float value)
        {
            return k2NQIVfj1eh4ZMrRbo.ValueConverter.tGa1qaCirY(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object WrapDouble(double value)
        {
            return k2NQIVfj1eh4ZMrRbo.ValueConverter.lhF1Hyf77m(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object WrapInt16(short value)
        {
            return k2NQIVfj1eh4ZMrRbo.ValueConverter.K3O1JfBx6a(value);
        }

        /// <summary>
        /// Throws NullReferenceException on null. The only caller passes a boxed enum, so the
        /// result is the enum's type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetObjectType(object value)
        {
            return value.GetType();
        }

        /// <summary>
        /// Casts each argument to string before concatenating; string.Concat treats a null part as
        /// empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatFourStrings(object first, object second, object third, object fourth)
        {
            return string.Concat((string)first, (string)second, (string)third, (string)fourth);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLogicOperator(object operatorSetting)
        {
            return ((NumericOperatorSettingData)operatorSetting).LogicOperator;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLogicValue(object logicOperator)
        {
            return ((LogicOperatorData)logicOperator).LogicValue;
        }

        /// <summary>
        /// VariableType decides whether an operand is formatted with the case's default type or
        /// with the address's own DataType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static VariableType GetVariableType(object variableData)
        {
            return ((VariableData)variableData).VariableType;
        }

        /// <summary>
        /// The operator cases cast the returned variable to AddressData to read its nullable
        /// DataType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVariable(object variableData)
        {
            return ((VariableData)variableData).Variable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRatioConversion(object operatorSetting)
        {
            return ((NumericOperatorSettingData)operatorSetting).RatioConversion;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMinValue(object ratioConversion)
        {
            return ((RatioConversionData)ratioConversion).MinValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMaxValue(object ratioConversion)
        {
            return ((RatioConversionData)ratioConversion).MaxValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetZoom(object operatorSetting)
        {
            return ((NumericOperatorSettingData)operatorSetting).Zoom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGainValue(object zoom)
        {
            return ((ZoomData)zoom).GainValue;
        }

        /// <summary>
        /// Zoom's own offset operand, separate from the shift offset read through GetOffset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetZoomOffsetValue(object zoom)
        {
            return ((ZoomData)zoom).OffsetValue;
        }

        /// <summary>
        /// Builds exception messages: the first part is a fixed label and the second is the enum
        /// value's text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatTwoStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        /// <summary>
        /// Left or Right; any other value makes ComputeCalculateType throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static OffSetType GetOffSetValueType(object offset)
        {
            return ((OffsetData)offset).OffSetValueType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static NumericalLogicType GetLogicType(object logicOperator)
        {
            return ((LogicOperatorData)logicOperator).LogicType;
        }

        /// <summary>
        /// Binds a variable with the channel, device, address-label and license services through
        /// BindingFactory. Both value creators cast the result to DataValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateNumericCharPart(object variable, object channelService, object deviceService, object addressLabelService, object licenseService)
        {
            return ColorFactories.BindingFactory.TPL8A4pRay(variable, channelService, deviceService, addressLabelService, licenseService);
        }

        /// <summary>
        /// Rounds to the nearest integer with ties to even and throws OverflowException when out of
        /// range; -1.5 gives -2 and 40000 throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static short ToInt16(double value)
        {
            return Convert.ToInt16(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ToInt32(double value)
        {
            return Convert.ToInt32(value);
        }

        /// <summary>
        /// Negative inputs that round below zero throw OverflowException: -1 throws, while -0.4
        /// gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort ToUInt16(double value)
        {
            return Convert.ToUInt16(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToUInt32(double value)
        {
            return Convert.ToUInt32(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double ToDouble(double value)
        {
            return Convert.ToDouble(value);
        }

        /// <summary>
        /// Narrows to the nearest float; values beyond float's range become infinity instead of
        /// throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float ToSingle(double value)
        {
            return Convert.ToSingle(value);
        }

        /// <summary>
        /// Changes the passed address in place, and throws InvalidCastException unless it is an
        /// AddressModel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDataType(object address, DataType dataType)
        {
            ((AddressModel)address).DataType = dataType;
        }
    }
}
