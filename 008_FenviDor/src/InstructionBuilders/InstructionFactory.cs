/*
 * Builds Oper instruction records for HMI actions: setting, resetting or pulsing bits, writing
 * constants or copying registers into typed addresses, block transfers between word or bit
 * addresses, and window commands. Each method creates a new Oper, puts a numeric action code in
 * _flag, the resolved target address from RegisterAddressBuilder in _obj, and any operands in the
 * _prm slots. Methods that take a context cast it to BuildContext and pull the same five services
 * from it, while the others receive those services as separate arguments. The two number builders
 * hand constant values to CreateDataTypeInstruction, so constant encoding lives in one place. The
 * class has no fields, so calls do not depend on each other or on their order.
 */
using System;
using System.ComponentModel;
using BuildContexts;
using VarConversion;
using DataValueConversion;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using FenviDor.Hmi.Models.Data;
using VariableFactories;

namespace InstructionBuilders
{
    /// <summary>
    /// All members are static and each returns a freshly built Oper, so callers can combine results
    /// in any order.
    /// </summary>
    internal sealed class InstructionFactory
    {
        /// <summary>
        /// 窗口刷新
        /// </summary>
        /// <param name="buildId">辅助构建ID</param>
        /// <returns></returns>
        public static Oper CreateGuidInstruction(Guid buildId)
        {
            Oper result = new Oper();

            // ORs 1025 into the flag the new Oper starts with instead of assigning it, and leaves
            // _obj unset.
            result._flag |= 1025;
            // The build ID is converted from its text form into the first operand slot.
            result._prm[0] = ValueConverter2.ToVarFromGuidText(buildId);

            return result;
        }

        /// <summary>
        /// Uses the same codes as the bit-notify builders: SetOn gives 1 and SetOff gives 2. Any
        /// other SwitchType leaves _flag as the Oper was constructed. Only info and
        /// registerLibService are null-checked; the other services go to
        /// RegisterAddressBuilder.BuildVar as given.
        /// </summary>
        public static Oper CreateSwitchInstruction(object info, SwitchType switchType, object registerLibService, object hmiProjectBuilder, object addressLabelService, object variableService, object tagLibraryUpdater)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (registerLibService == null)
            {
                throw new ArgumentNullException("registerLibService");
            }

            Oper result = new Oper { _obj = RegisterAddressBuilder.BuildVar(info, registerLibService, hmiProjectBuilder, addressLabelService, variableService, tagLibraryUpdater) };
            if (switchType == SwitchType.SetOn)
            {
                result._flag = 1;
            }
            else if (switchType == SwitchType.SetOff)
            {
                result._flag = 2;
            }
            result._obj = RegisterAddressBuilder.BuildVar(info, registerLibService, hmiProjectBuilder, addressLabelService, variableService, tagLibraryUpdater);

            return result;
        }

        /// <summary>
        /// Boolean form of the switch builder: true gives code 1 and false gives 2, so every input
        /// produces one of the two codes and no operand is added.
        /// </summary>
        public static Oper CreateBoolInstruction(object info, bool isOn, object registerLibService, object hmiProjectBuilder, object addressLabelService, object variableService, object tagLibraryUpdater)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (registerLibService == null)
            {
                throw new ArgumentNullException("registerLibService");
            }

            Oper result = new Oper { _obj = RegisterAddressBuilder.BuildVar(info, registerLibService, hmiProjectBuilder, addressLabelService, variableService, tagLibraryUpdater) };
            result._flag = (uint)(isOn ? 1 : 2);
            result._obj = RegisterAddressBuilder.BuildVar(info, registerLibService, hmiProjectBuilder, addressLabelService, variableService, tagLibraryUpdater);

            return result;
        }

        /// <summary>
        /// Turns a bit action into a code and, for pulses, a duration. SetOn and SetOff (1 and 2)
        /// carry no operand. PulseOn and PulseOff (5 and 6) store time multiplied by ten as a
        /// UInt32 in _prm[0], so 1.5 is stored as 15, and 0.25 becomes 2 because the cast
        /// truncates. An enum value outside these four throws InvalidEnumArgumentException with the
        /// value's name.
        /// </summary>
        public static Oper CreateBitNotifyInstruction(object info, BitNotifyActionType actionType, object registerLibService, double time, object hmiProjectBuilder, object addressLabelService, object variableService, object tagLibraryUpdater)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (registerLibService == null)
            {
                throw new ArgumentNullException("registerLibService");
            }

            Oper result = new Oper { _obj = RegisterAddressBuilder.BuildVar(info, registerLibService, hmiProjectBuilder, addressLabelService, variableService, tagLibraryUpdater) };
            result._obj = RegisterAddressBuilder.BuildVar(info, registerLibService, hmiProjectBuilder, addressLabelService, variableService, tagLibraryUpdater);

            switch (actionType)
            {
                case BitNotifyActionType.SetOn:
                    result._flag = 1;
                    break;
                case BitNotifyActionType.SetOff:
                    result._flag = 2;
                    break;
                case BitNotifyActionType.PulseOn:
                    result._flag = 5;
                    result._prm[0] = ValueConverter2.ToVarFromUInt32((uint)(time * 10d));
                    break;
                case BitNotifyActionType.PulseOff:
                    result._flag = 6;
                    result._prm[0] = ValueConverter2.ToVarFromUInt32((uint)(time * 10d));
                    break;
                default:
                    throw new InvalidEnumArgumentException(actionType.ToString());
            }

            return result;
        }

        /// <summary>
        /// Same codes and tenfold pulse scaling as CreateBitNotifyInstruction, but the target is
        /// resolved through BuildVarFromNewAddress with its last argument false instead of through
        /// BuildVar.
        /// </summary>
        public static Oper CreateBitNotifyValueInstruction(object info, BitNotifyActionType actionType, object registerLibService, double time, object hmiProjectBuilder, object addressLabelService, object variableService, object tagLibraryUpdater)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (registerLibService == null)
            {
                throw new ArgumentNullException("registerLibService");
            }

            Oper result = new Oper { _obj = RegisterAddressBuilder.BuildVarFromNewAddress(info, registerLibService, hmiProjectBuilder, addressLabelService, variableService, tagLibraryUpdater, false) };
            result._obj = RegisterAddressBuilder.BuildVarFromNewAddress(info, registerLibService, hmiProjectBuilder, addressLabelService, variableService, tagLibraryUpdater, false);

            switch (actionType)
            {
                case BitNotifyActionType.SetOn:
                    result._flag = 1;
                    break;
                case BitNotifyActionType.SetOff:
                    result._flag = 2;
                    break;
                case BitNotifyActionType.PulseOn:
                    result._flag = 5;
                    result._prm[0] = ValueConverter2.ToVarFromUInt32((uint)(time * 10d));
                    break;
                case BitNotifyActionType.PulseOff:
                    result._flag = 6;
                    result._prm[0] = ValueConverter2.ToVarFromUInt32((uint)(time * 10d));
                    break;
                default:
                    throw new InvalidEnumArgumentException(actionType.ToString());
            }

            return result;
        }

        /// <summary>
        /// Writes a constant to a typed register under flag 257, with the target in _obj and the
        /// converted value in _prm[0]. info must implement IWritableAddress, or the cast throws
        /// InvalidCastException. The Convert calls follow .NET rules: "300" for Int16 gives 300,
        /// 70000 for Int16 throws OverflowException, and non-numeric text throws FormatException.
        /// </summary>
        public static Oper CreateDataTypeInstruction(object info, object value, object registerLibService, object hmiProjectBuilder, object addressLabelService, object variableService, object tagLibraryUpdater)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (registerLibService == null)
            {
                throw new ArgumentNullException("registerLibService");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            Oper result = new Oper { _flag = 257, _obj = RegisterAddressBuilder.BuildVar(info, registerLibService, hmiProjectBuilder, addressLabelService, variableService, tagLibraryUpdater) };
            // The register's own DataType, not the runtime type of value, decides the encoding;
            // for example an int 5 sent to a Double register is stored as 5.0.
            DataType dataType = ((IWritableAddress)info).DataType;

            // BCD16 and BCD32 share the UInt16 and UInt32 encodings. A DataType not listed here
            // leaves _prm[0] as the Oper created it, while the flag and target are still set.
            switch (dataType)
            {
                case DataType.Int64:
                    result._prm[0] = ValueConverter2.ToVarFromInt64(Convert.ToInt64(value));
                    break;
                case DataType.UInt64:
                    result._prm[0] = ValueConverter2.ToVarFromUInt64(Convert.ToUInt64(value));
                    break;
                case DataType.Float:
                    result._prm[0] = ValueConverter2.ToVarFromSingle(Convert.ToSingle(value));
                    break;
                case DataType.Int16:
                    result._prm[0] = ValueConverter2.ToVarFromInt16(Convert.ToInt16(value));
                    break;
                case DataType.UInt16:
                case DataType.BCD16:
                    result._prm[0] = ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(value));
                    break;
                case DataType.UInt32:
                case DataType.BCD32:
                    result._prm[0] = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(value));
                    break;
                case DataType.Int32:
                    result._prm[0] = ValueConverter2.ToVarFromInt32(Convert.ToInt32(value));
                    break;
                case DataType.Double:
                    result._prm[0] = ValueConverter2.ToVarFromDouble(Convert.ToDouble(value));
                    break;
            }

            return result;
        }

        /// <summary>
        /// Variant for INewAddress targets whose DataType is nullable. value is checked for null
        /// before the DataType is read.
        /// </summary>
        public static Oper CreateNullableDataTypeInstruction(object info, object value, object registerLibService, object hmiProjectBuilder, object addressLabelService, object variableService, object tagLibraryUpdater)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (registerLibService == null)
            {
                throw new ArgumentNullException("registerLibService");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            Oper result = new Oper { _flag = 257, _obj = RegisterAddressBuilder.BuildVarFromNewAddress(info, registerLibService, hmiProjectBuilder, addressLabelService, variableService, tagLibraryUpdater, false) };
            DataType? dataType = ((INewAddress)info).DataType;
            // With no DataType the Oper is returned carrying only flag 257 and the target.
            if (!dataType.HasValue)
            {
                return result;
            }

            // HasValue was checked above, so this switch sees the real type; the cases group the
            // types the same way as CreateDataTypeInstruction, including the BCD pairs.
            switch (dataType.GetValueOrDefault())
            {
                case DataType.Int64:
                    result._prm[0] = ValueConverter2.ToVarFromInt64(Convert.ToInt64(value));
                    break;
                case DataType.Int16:
                    result._prm[0] = ValueConverter2.ToVarFromInt16(Convert.ToInt16(value));
                    break;
                case DataType.Int32:
                    result._prm[0] = ValueConverter2.ToVarFromInt32(Convert.ToInt32(value));
                    break;
                case DataType.UInt32:
                case DataType.BCD32:
                    result._prm[0] = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(value));
                    break;
                case DataType.Float:
                    result._prm[0] = ValueConverter2.ToVarFromSingle(Convert.ToSingle(value));
                    break;
                case DataType.UInt16:
                case DataType.BCD16:
                    result._prm[0] = ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(value));
                    break;
                case DataType.UInt64:
                    result._prm[0] = ValueConverter2.ToVarFromUInt64(Convert.ToUInt64(value));
                    break;
                case DataType.Double:
                    result._prm[0] = ValueConverter2.ToVarFromDouble(Convert.ToDouble(value));
                    break;
            }

            return result;
        }

        /// <summary>
        /// Uses dataInfo.Type to choose between copying another register and writing a constant.
        /// For Variable, the target and the source register are both built with services from the
        /// BuildContext, and the source goes into _prm[0] under flag 257. For Constant, the work
        /// goes to CreateDataTypeInstruction with the same services, so the constant is converted
        /// to the target's DataType. Any other NumberType throws InvalidOperationException naming
        /// the type. context is not null-checked, and the cast throws if it is not a BuildContext.
        /// </summary>
        public static Oper CreateNumberInstruction(object info, object dataInfo, object context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (dataInfo == null)
            {
                throw new ArgumentNullException("dataInfo");
            }

            DataInfoBaseModel dataInfoModel = (DataInfoBaseModel)dataInfo;
            BuildContext buildContext = (BuildContext)context;
            NumberType numberType = dataInfoModel.Type;

            if (numberType == NumberType.Variable)
            {
                // The context's temp store is passed in the position the other methods name
                // registerLibService.
                Oper result = new Oper { _flag = 257, _obj = RegisterAddressBuilder.BuildVar(info, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater()) };
                result._prm[0] = RegisterAddressBuilder.BuildVar(dataInfoModel.Variable, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater());
                return result;
            }
            if (numberType == NumberType.Constant)
            {
                return CreateDataTypeInstruction(info, dataInfoModel.Constant, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater());
            }

            throw new InvalidOperationException(string.Concat("数据类型异常", dataInfoModel.Type.ToString()));
        }

        /// <summary>
        /// Same branching as CreateNumberInstruction, for callers that hold the services directly
        /// rather than a BuildContext. registerLibService is not checked here, but the Constant
        /// path reaches the null check in CreateDataTypeInstruction.
        /// </summary>
        public static Oper CreateDataInfoNumberInstruction(object info, object dataInfo, object registerLibService, object hmiProjectBuilder, object addressLabelService, object variableService, object tagLibraryUpdater)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (dataInfo == null)
            {
                throw new ArgumentNullException("dataInfo");
            }

            DataInfoBaseModel dataInfoModel = (DataInfoBaseModel)dataInfo;
            NumberType numberType = dataInfoModel.Type;

            if (numberType == NumberType.Variable)
            {
                Oper result = new Oper { _flag = 257, _obj = RegisterAddressBuilder.BuildVar(info, registerLibService, hmiProjectBuilder, addressLabelService, variableService, tagLibraryUpdater) };
                result._prm[0] = RegisterAddressBuilder.BuildVar(dataInfoModel.Variable, registerLibService, hmiProjectBuilder, addressLabelService, variableService, tagLibraryUpdater);
                return result;
            }
            if (numberType == NumberType.Constant)
            {
                return CreateDataTypeInstruction(info, dataInfoModel.Constant, registerLibService, hmiProjectBuilder, addressLabelService, variableService, tagLibraryUpdater);
            }

            throw new InvalidOperationException(string.Concat("数据类型异常", dataInfoModel.Type.ToString()));
        }

        /// <summary>
        /// Packs three options into the flag on top of base 259. state puts 1 or 2 at bit 16,
        /// firstOption sets bit 21 and secondOption sets bit 22. For example, state true,
        /// firstOption true and secondOption false give 259 + 65536 + 2097152 = 2162947. There are
        /// no argument checks: address must be an AddressModel and context a BuildContext, or the
        /// casts fail.
        /// </summary>
        public static Oper CreateFlaggedInstruction(object address, bool state, bool firstOption, bool secondOption, object firstValue, object thirdValue, object secondValue, object context)
        {
            BuildContext buildContext = (BuildContext)context;
            DataType dataType = ((AddressModel)address).DataType;

            Oper result = new Oper { _flag = 259, _obj = RegisterAddressBuilder.BuildVar(address, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater()) };
            result._flag |= (uint)((state ? 1 : 2) << 16);
            result._flag |= (uint)((firstOption ? 1 : 0) << 21);
            result._flag |= (uint)((secondOption ? 1 : 0) << 22);
            // Parameter order differs from slot order: firstValue goes to _prm[0], secondValue to
            // _prm[1] and thirdValue to _prm[2]. All three constants are converted with the target
            // address's DataType.
            result._prm[0] = DataValueConverter.ConvertConstantToVar(firstValue, dataType, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater());
            result._prm[1] = DataValueConverter.ConvertConstantToVar(secondValue, ((AddressModel)address).DataType, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater());
            result._prm[2] = DataValueConverter.ConvertConstantToVar(thirdValue, ((AddressModel)address).DataType, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater());

            return result;
        }

        /// <summary>
        /// Carries only flag 1537, with no target and no operands.
        /// </summary>
        public static Oper CreateNoOpInstruction()
        {
            return new Oper { _flag = 1537 };
        }

        /// <summary>
        /// Builds a block transfer under flag 1793, with the count in _prm[0], the source in
        /// _prm[1] and the target in _prm[2]; _obj is not set. The count comes either from a
        /// variable register or from NumberConstant through Convert.ToUInt32, which throws
        /// OverflowException for a negative number. An unexpected enum value for the count kind or
        /// the data type throws InvalidOperationException naming it.
        /// </summary>
        public static Oper CreateDataTransmissionInstruction(object transmissionSet, object context)
        {
            DataTransmissionSetModel setModel = (DataTransmissionSetModel)transmissionSet;
            BuildContext buildContext = (BuildContext)context;
            Oper result = new Oper { _flag = 1793 };

            DataTransmissionRegisterNumberType registerNumberType = setModel.RegisterNumberType;
            if (registerNumberType == DataTransmissionRegisterNumberType.Variable)
            {
                result._prm[0] = RegisterAddressBuilder.BuildVar(setModel.NumberVariableAddress, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater());
            }
            else if (registerNumberType == DataTransmissionRegisterNumberType.Constant)
            {
                result._prm[0] = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(setModel.NumberConstant));
            }
            else
            {
                throw new InvalidOperationException(string.Concat("DataTransmissionRegisterNumberType 数据异常", setModel.RegisterNumberType.ToString()));
            }

            DataTransmissionDataType dataType = setModel.DataType;
            if (dataType == DataTransmissionDataType.Word)
            {
                // Word operands are built with BuildVarFromAddress, which takes the context
                // directly. Their flags are adjusted below, so those adjustments must follow these
                // assignments or they would be overwritten.
                result._prm[1] = RegisterAddressBuilder.BuildVarFromAddress(setModel.SourceWordAddress, context);
                result._prm[2] = RegisterAddressBuilder.BuildVarFromAddress(setModel.TargetWordAddress, context);

                // Without a transport data type, the field addressed by 12 and 4 is cleared to 0
                // on both operands. Otherwise UInt16 and UInt32 write 1 there and put 16 or 32
                // into the field addressed by 16 and 6, while Float writes 3 and sets no width.
                // Any other TransferDataType leaves the operand flags as built.
                if (!setModel.IsUseTransportDatatype)
                {
                    BitHelper.SetBits(ref result._prm[1]._flag, 12, 4, 0);
                    BitHelper.SetBits(ref result._prm[2]._flag, 12, 4, 0);
                }
                else
                {
                    switch (setModel.TransferDataType)
                    {
                        case TransferDataType.UInt16:
                            BitHelper.SetBits(ref result._prm[1]._flag, 12, 4, 1);
                            BitHelper.SetBits(ref result._prm[2]._flag, 12, 4, 1);
                            BitHelper.SetBits(ref result._prm[1]._flag, 16, 6, 16);
                            BitHelper.SetBits(ref result._prm[2]._flag, 16, 6, 16);
                            break;
                        case TransferDataType.UInt32:
                            BitHelper.SetBits(ref result._prm[1]._flag, 12, 4, 1);
                            BitHelper.SetBits(ref result._prm[2]._flag, 12, 4, 1);
                            BitHelper.SetBits(ref result._prm[1]._flag, 16, 6, 32);
                            BitHelper.SetBits(ref result._prm[2]._flag, 16, 6, 32);
                            break;
                        case TransferDataType.Float:
                            BitHelper.SetBits(ref result._prm[1]._flag, 12, 4, 3);
                            BitHelper.SetBits(ref result._prm[2]._flag, 12, 4, 3);
                            break;
                    }
                }
            }
            else if (dataType == DataTransmissionDataType.Bit)
            {
                // Bit transfers get no operand flag adjustment; the source and target keep the
                // flags BuildVarFromAddress gave them.
                result._prm[1] = RegisterAddressBuilder.BuildVarFromAddress(setModel.SourceBitAddress, context);
                result._prm[2] = RegisterAddressBuilder.BuildVarFromAddress(setModel.TargetBitAddress, context);
            }
            else
            {
                throw new InvalidOperationException(string.Concat("DataTransmissionDataType 数据异常", setModel.DataType.ToString()));
            }

            // Reverse is the only direction that changes the instruction's own flag after
            // construction, by turning on bit 24.
            if (setModel.DirectionType == DataTransmissionDirectionType.Reverse)
            {
                BitHelper.SetBitOn(ref result._flag, 24);
            }

            return result;
        }

        /// <summary>
        /// Uses the same count, source, target and direction encoding as
        /// CreateDataTransmissionInstruction, and adds a status register from the timer trigger
        /// model.
        /// </summary>
        public static Oper CreateRegisterTransmissionInstruction(object transmissionSet, object triggerAndBreak, object context)
        {
            DataTransmissionSetModel setModel = (DataTransmissionSetModel)transmissionSet;
            BuildContext buildContext = (BuildContext)context;
            Oper result = new Oper { _flag = 1793 };

            DataTransmissionRegisterNumberType registerNumberType = setModel.RegisterNumberType;
            if (registerNumberType == DataTransmissionRegisterNumberType.Variable)
            {
                result._prm[0] = RegisterAddressBuilder.BuildVar(setModel.NumberVariableAddress, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater());
            }
            else if (registerNumberType == DataTransmissionRegisterNumberType.Constant)
            {
                result._prm[0] = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(setModel.NumberConstant));
            }
            else
            {
                throw new InvalidOperationException(string.Concat("DataTransmissionRegisterNumberType 数据异常", setModel.RegisterNumberType.ToString()));
            }

            DataTransmissionDataType dataType = setModel.DataType;
            if (dataType == DataTransmissionDataType.Word)
            {
                result._prm[1] = RegisterAddressBuilder.BuildVarFromAddress(setModel.SourceWordAddress, context);
                result._prm[2] = RegisterAddressBuilder.BuildVarFromAddress(setModel.TargetWordAddress, context);

                if (!setModel.IsUseTransportDatatype)
                {
                    BitHelper.SetBits(ref result._prm[1]._flag, 12, 4, 0);
                    BitHelper.SetBits(ref result._prm[2]._flag, 12, 4, 0);
                }
                else
                {
                    switch (setModel.TransferDataType)
                    {
                        case TransferDataType.UInt16:
                            BitHelper.SetBits(ref result._prm[1]._flag, 12, 4, 1);
                            BitHelper.SetBits(ref result._prm[2]._flag, 12, 4, 1);
                            BitHelper.SetBits(ref result._prm[1]._flag, 16, 6, 16);
                            BitHelper.SetBits(ref result._prm[2]._flag, 16, 6, 16);
                            break;
                        case TransferDataType.UInt32:
                            BitHelper.SetBits(ref result._prm[1]._flag, 12, 4, 1);
                            BitHelper.SetBits(ref result._prm[2]._flag, 12, 4, 1);
                            BitHelper.SetBits(ref result._prm[1]._flag, 16, 6, 32);
                            BitHelper.SetBits(ref result._prm[2]._flag, 16, 6, 32);
                            break;
                        case TransferDataType.Float:
                            BitHelper.SetBits(ref result._prm[1]._flag, 12, 4, 3);
                            BitHelper.SetBits(ref result._prm[2]._flag, 12, 4, 3);
                            break;
                    }
                }
            }
            else if (dataType == DataTransmissionDataType.Bit)
            {
                result._prm[1] = RegisterAddressBuilder.BuildVarFromAddress(setModel.SourceBitAddress, context);
                result._prm[2] = RegisterAddressBuilder.BuildVarFromAddress(setModel.TargetBitAddress, context);
            }
            else
            {
                throw new InvalidOperationException(string.Concat("DataTransmissionDataType 数据异常", setModel.DataType.ToString()));
            }

            if (setModel.DirectionType == DataTransmissionDirectionType.Reverse)
            {
                BitHelper.SetBitOn(ref result._flag, 24);
            }

            // triggerAndBreak is cast only after the transfer part is built, so a wrong type
            // throws InvalidCastException at this point.
            TimerTriggerAndBreakModel triggerModel = (TimerTriggerAndBreakModel)triggerAndBreak;
            // The status register becomes _obj only when IsStatusRegister is set; otherwise _obj
            // stays as the Oper was constructed.
            if (triggerModel.IsStatusRegister)
            {
                result._obj = RegisterAddressBuilder.BuildVar(triggerModel.StatusRegisterAddress, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater());
            }

            return result;
        }

        /// <summary>
        /// Both operands are converted as UInt32 whatever their runtime type, under flag 1282 and
        /// with no target.
        /// </summary>
        public static Oper CreateTwoOperandInstruction(object firstValue, object secondValue)
        {
            Oper result = new Oper { _flag = 1282 };
            result._prm[0] = ValueConverter2.ConvertToVar(DataType.UInt32, firstValue);
            result._prm[1] = ValueConverter2.ConvertToVar(DataType.UInt32, secondValue);
            return result;
        }

        /// <summary>
        /// The read, write, set and reset builders differ only in their code (1, 2, 3 and 4). Each
        /// resolves the address into _obj through the BuildContext services and adds no operands.
        /// Codes 1 and 2 equal the SetOn and SetOff codes of CreateBitNotifyInstruction.
        /// </summary>
        public static Oper CreateAddressReadInstruction(object address, object context)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            BuildContext buildContext = (BuildContext)context;
            return new Oper { _flag = 1, _obj = RegisterAddressBuilder.BuildVar(address, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater()) };
        }

        public static Oper CreateAddressWriteInstruction(object address, object context)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            BuildContext buildContext = (BuildContext)context;
            return new Oper { _flag = 2, _obj = RegisterAddressBuilder.BuildVar(address, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater()) };
        }

        public static Oper CreateAddressSetInstruction(object address, object context)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            BuildContext buildContext = (BuildContext)context;
            return new Oper { _flag = 3, _obj = RegisterAddressBuilder.BuildVar(address, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater()) };
        }

        public static Oper CreateAddressResetInstruction(object address, object context)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            BuildContext buildContext = (BuildContext)context;
            return new Oper { _flag = 4, _obj = RegisterAddressBuilder.BuildVar(address, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater()) };
        }

        /// <summary>
        /// Code 5 with time multiplied by ten in _prm[0], the same encoding as PulseOn; for
        /// example, time 2 is stored as 20.
        /// </summary>
        public static Oper CreateAddressValueInstruction(object address, double time, object context)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            BuildContext buildContext = (BuildContext)context;
            Oper result = new Oper { _flag = 5, _obj = RegisterAddressBuilder.BuildVar(address, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater()) };
            result._prm[0] = ValueConverter2.ToVarFromUInt32((uint)(time * 10d));
            return result;
        }

        /// <summary>
        /// Code 6, matching PulseOff, with the same tenfold scaling and truncation, so a time of
        /// 0.05 is stored as 0.
        /// </summary>
        public static Oper CreateAddressConstantInstruction(object address, double time, object context)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            BuildContext buildContext = (BuildContext)context;
            Oper result = new Oper { _flag = 6, _obj = RegisterAddressBuilder.BuildVar(address, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetVariableService(), buildContext.Services.GetTagLibraryUpdater()) };
            result._prm[0] = ValueConverter2.ToVarFromUInt32((uint)(time * 10d));
            return result;
        }

        /// <summary>
        /// Stores value as a UInt32 in _prm[0] under flag 513, with no target.
        /// </summary>
        public static Oper CreateGuidCountInstruction(Guid windowId, uint value)
        {
            Oper result = new Oper { _flag = 513 };
            result._prm[0] = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(value));
            return result;
        }

        /// <summary>
        /// Uses the same flag 513 as CreateGuidCountInstruction, but _prm[0] holds the window's
        /// build ID taken from the WindowBuildRegistry. markFlag turns on bit 28.
        /// </summary>
        public static Oper CreateGuidConditionInstruction(Guid windowId, bool markFlag, object windowService)
        {
            Oper result = new Oper { _flag = 513 };
            if (markFlag)
            {
                BitHelper.SetBitOn(ref result._flag, 28);
            }
            // windowService is cast without a null check, so a null registry fails at this lookup
            // with NullReferenceException.
            result._prm[0] = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(((WindowBuildRegistry)windowService).GetWindowBuildId(windowId)));
            return result;
        }

        /// <summary>
        /// Code 516, with bit 28 set when markFlag is true and no operands.
        /// </summary>
        public static Oper CreateGuidToggleInstruction(Guid windowId, bool markFlag)
        {
            Oper result = new Oper { _flag = 516 };
            if (markFlag)
            {
                BitHelper.SetBitOn(ref result._flag, 28);
            }
            return result;
        }

        /// <summary>
        /// Codes 514 here and 517 in CreateGuidHideInstruction are bare codes, with no target and
        /// no operands.
        /// </summary>
        public static Oper CreateGuidCloseInstruction()
        {
            return new Oper { _flag = 514 };
        }

        public static Oper CreateGuidHideInstruction()
        {
            return new Oper { _flag = 517 };
        }

        /// <summary>
        /// Stores the window's build ID from the registry in _prm[0] under 515. Because markFlag
        /// defaults to false, bit 28 is set only when a caller passes true.
        /// </summary>
        public static Oper CreateWindowInstruction(Guid windowId, object windowService, bool markFlag = false)
        {
            if (windowService == null)
            {
                throw new ArgumentNullException("windowService");
            }

            Oper result = new Oper { _flag = 515 };
            result._prm[0] = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(((WindowBuildRegistry)windowService).GetWindowBuildId(windowId)));
            if (markFlag)
            {
                BitHelper.SetBitOn(ref result._flag, 28);
            }
            return result;
        }

        /// <summary>
        /// Code 518 with the window's build ID and no mark bit. Unlike the condition builder, this
        /// method checks the registry argument for null before using it.
        /// </summary>
        public static Oper CreateWindowActivateInstruction(Guid windowId, object windowService)
        {
            if (windowService == null)
            {
                throw new ArgumentNullException("windowService");
            }

            Oper result = new Oper { _flag = 518 };
            result._prm[0] = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(((WindowBuildRegistry)windowService).GetWindowBuildId(windowId)));
            return result;
        }
    }
}
