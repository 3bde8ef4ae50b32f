using System;
using System.ComponentModel;
using AddressCompiler;
using BuildContexts;
using BuildServices;
using VarConversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using FenviDor.Hmi.Models.Data;
using Torvoto;
using WindowLookups;

namespace Operations
{
    /// <summary>
    /// Turns an action's settings into an Oper record, for the builders that hand it the build's own services
    /// (HmiServiceContainer: register table, device model, address labels, device tags, variable tags, in that
    /// order, as RegisterCompiler.BuildAddressValue takes them). Each operation code is the one InstructionFactory
    /// writes for the same action: _flag holds the code, _obj the target address and
    /// _prm the operands.
    /// </summary>
    internal static class OperationFactory
    {
        /// <summary>Runs the macro of the given id (code 1025).</summary>
        public static Oper BuildGuidOperation(Guid macroId)
        {
            Oper result = new Oper { _flag = 1025 };
            result._prm[0] = ValueConverter2.ToVarFromGuidText(macroId);
            return result;
        }

        /// <summary>Sets a bit on (code 1) or off (code 2).</summary>
        public static Oper BuildBoolOperation(object address, bool isOn, object registerTable, object deviceService, object addressLabelService, object deviceTagService, object variableTagService)
        {
            Oper result = new Oper { _obj = BuildTarget(address, registerTable, deviceService, addressLabelService, deviceTagService, variableTagService) };
            result._flag = (uint)(isOn ? 1 : 2);
            return result;
        }

        /// <summary>Sets a bit on (code 1) or off (code 2) as the switch type says.</summary>
        public static Oper BuildSwitchOperation(object address, SwitchType switchType, object registerTable, object deviceService, object addressLabelService, object deviceTagService, object variableTagService)
        {
            return BuildBoolOperation(address, switchType == SwitchType.ON, registerTable, deviceService, addressLabelService, deviceTagService, variableTagService);
        }

        /// <summary>
        /// Sets, resets or pulses a bit (codes 1, 2, 5, 6); a pulse's time is stored in tenths.
        /// </summary>
        public static Oper BuildBitNotifyOperation(object address, BitNotifyActionType actionType, object registerTable, double time, object deviceService, object addressLabelService, object deviceTagService, object variableTagService)
        {
            Oper result = new Oper { _obj = BuildTarget(address, registerTable, deviceService, addressLabelService, deviceTagService, variableTagService) };
            switch (actionType)
            {
                case BitNotifyActionType.On:
                    result._flag = 1;
                    break;
                case BitNotifyActionType.Off:
                    result._flag = 2;
                    break;
                case BitNotifyActionType.OnPulse:
                    result._flag = 5;
                    result._prm[0] = ValueConverter2.ToVarFromUInt32((uint)(time * 10d));
                    break;
                case BitNotifyActionType.OffPulse:
                    result._flag = 6;
                    result._prm[0] = ValueConverter2.ToVarFromUInt32((uint)(time * 10d));
                    break;
                default:
                    throw new InvalidEnumArgumentException(actionType.ToString());
            }
            return result;
        }

        /// <summary>Writes a value to a word address (code 257), converted to the address's data type.</summary>
        public static Oper BuildDataTypeOperation(object address, object value, object registerTable, object deviceService, object addressLabelService, object deviceTagService, object variableTagService)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            Oper result = new Oper { _flag = 257, _obj = BuildTarget(address, registerTable, deviceService, addressLabelService, deviceTagService, variableTagService) };
            switch (((IWritableAddress)address).DataType)
            {
                case DataType.Int16:
                    result._prm[0] = ValueConverter2.ToVarFromInt16(Convert.ToInt16(value));
                    break;
                case DataType.UInt16:
                case DataType.BCD16:
                    result._prm[0] = ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(value));
                    break;
                case DataType.Int32:
                    result._prm[0] = ValueConverter2.ToVarFromInt32(Convert.ToInt32(value));
                    break;
                case DataType.UInt32:
                case DataType.BCD32:
                    result._prm[0] = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(value));
                    break;
                case DataType.Int64:
                    result._prm[0] = ValueConverter2.ToVarFromInt64(Convert.ToInt64(value));
                    break;
                case DataType.UInt64:
                    result._prm[0] = ValueConverter2.ToVarFromUInt64(Convert.ToUInt64(value));
                    break;
                case DataType.Float:
                    result._prm[0] = ValueConverter2.ToVarFromSingle(Convert.ToSingle(value));
                    break;
                case DataType.Double:
                    result._prm[0] = ValueConverter2.ToVarFromDouble(Convert.ToDouble(value));
                    break;
            }
            return result;
        }

        /// <summary>
        /// Writes a value to a new-style address (code 257); an address with no data type yields the operation with its
        /// target and no value.
        /// </summary>
        public static Oper BuildNullableDataTypeOperation(object address, object value, object registerTable, object deviceService, object addressLabelService, object deviceTagService, object variableTagService)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
            if (registerTable == null)
            {
                throw new ArgumentNullException("registerTable");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            Oper result = new Oper { _flag = 257, _obj = RegisterCompiler.BuildAddressValue(address, registerTable, deviceService, addressLabelService, deviceTagService, variableTagService, false) };
            DataType? dataType = ((INewAddress)address).DataType;
            if (dataType.HasValue)
            {
                result._prm[0] = ValueConverter2.ConvertToVar(dataType.Value, value);
            }
            return result;
        }

        /// <summary>Opens a window (code 515), named by its build id; bit 28 asks for the password window.</summary>
        public static Oper BuildWindowOperation(Guid windowId, object windowLookup, bool askPassword)
        {
            if (windowLookup == null)
            {
                throw new ArgumentNullException("windowLookup");
            }
            Oper result = new Oper { _flag = 515 };
            result._prm[0] = ValueConverter2.ToVarFromUInt32(((IWindowLookup)windowLookup).GetWindowBuildId(windowId));
            if (askPassword)
            {
                BitHelper.SetBitOn(ref result._flag, 28);
            }
            return result;
        }

        /// <summary>Activates a window (code 518), named by its build id.</summary>
        public static Oper BuildWindowGuidOperation(Guid windowId, object windowLookup)
        {
            if (windowLookup == null)
            {
                throw new ArgumentNullException("windowLookup");
            }
            Oper result = new Oper { _flag = 518 };
            result._prm[0] = ValueConverter2.ToVarFromUInt32(((IWindowLookup)windowLookup).GetWindowBuildId(windowId));
            return result;
        }

        /// <summary>Switches to a window (code 513), named by its build id; bit 28 asks for the password window.</summary>
        public static Oper BuildGuidBoolOperation(Guid windowId, bool askPassword, object windowLookup)
        {
            Oper result = new Oper { _flag = 513 };
            if (askPassword)
            {
                BitHelper.SetBitOn(ref result._flag, 28);
            }
            result._prm[0] = ValueConverter2.ToVarFromUInt32(((IWindowLookup)windowLookup).GetWindowBuildId(windowId));
            return result;
        }

        /// <summary>Closes a window (code 516); bit 28 asks for the password window.</summary>
        public static Oper BuildGuidBoolFlagOperation(Guid windowId, bool askPassword)
        {
            Oper result = new Oper { _flag = 516 };
            if (askPassword)
            {
                BitHelper.SetBitOn(ref result._flag, 28);
            }
            return result;
        }

        /// <summary>Code 513 with a count as operand.</summary>
        public static Oper BuildGuidUintOperation(Guid windowId, uint value)
        {
            Oper result = new Oper { _flag = 513 };
            result._prm[0] = ValueConverter2.ToVarFromUInt32(value);
            return result;
        }

        public static Oper CreateFlag514Operation()
        {
            return new Oper { _flag = 514 };
        }

        public static Oper CreateFlag517Operation()
        {
            return new Oper { _flag = 517 };
        }

        /// <summary>Sets a bit on (code 1), named by the build's own services.</summary>
        public static Oper BuildAddressReadOperation(object address, object context)
        {
            return BuildAddressOperation(1, address, context);
        }

        /// <summary>Sets a bit off (code 2).</summary>
        public static Oper BuildAddressOperationTwo(object address, object context)
        {
            return BuildAddressOperation(2, address, context);
        }

        /// <summary>Inverts a bit (code 3).</summary>
        public static Oper BuildAddressOperationThree(object address, object context)
        {
            return BuildAddressOperation(3, address, context);
        }

        /// <summary>Code 4 on a bit.</summary>
        public static Oper BuildAddressOperationFour(object address, object context)
        {
            return BuildAddressOperation(4, address, context);
        }

        /// <summary>Pulses a bit off (code 6); the time is stored in tenths.</summary>
        public static Oper BuildAddressDoubleOperationSix(object address, double time, object context)
        {
            Oper result = BuildAddressOperation(6, address, context);
            result._prm[0] = ValueConverter2.ToVarFromUInt32((uint)(time * 10d));
            return result;
        }

        /// <summary>Sets, resets or pulses a bit: BuildBitNotifyOperation under the name the notification builder calls.</summary>
        public static Oper BuildBitNotifyActionOperation(object address, BitNotifyActionType actionType, object registerTable, double time, object deviceService, object addressLabelService, object deviceTagService, object variableTagService)
        {
            return BuildBitNotifyOperation(address, actionType, registerTable, time, deviceService, addressLabelService, deviceTagService, variableTagService);
        }

        /// <summary>Two operands as UInt32 (code 1282).</summary>
        public static Oper BuildTwoOperandOperation(object firstValue, object secondValue)
        {
            Oper result = new Oper { _flag = 1282 };
            result._prm[0] = ValueConverter2.ConvertToVar(DataType.UInt32, firstValue);
            result._prm[1] = ValueConverter2.ConvertToVar(DataType.UInt32, secondValue);
            return result;
        }

        /// <summary>
        /// Writes a number to a word address (code 257): a variable's address as operand, or the constant converted
        /// to the address's data type.
        /// </summary>
        public static Oper BuildNumberConstantOperation(object address, object dataInfo, object registerTable, object deviceService, object addressLabelService, object deviceTagService, object variableTagService)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
            if (dataInfo == null)
            {
                throw new ArgumentNullException("dataInfo");
            }
            DataInfoBaseModel data = (DataInfoBaseModel)dataInfo;
            if (data.Type == NumberType.Variable)
            {
                Oper result = new Oper { _flag = 257, _obj = BuildTarget(address, registerTable, deviceService, addressLabelService, deviceTagService, variableTagService) };
                result._prm[0] = BuildTarget(data.Variable, registerTable, deviceService, addressLabelService, deviceTagService, variableTagService);
                return result;
            }
            if (data.Type == NumberType.Constant)
            {
                return BuildDataTypeOperation(address, data.Constant, registerTable, deviceService, addressLabelService, deviceTagService, variableTagService);
            }
            throw new InvalidOperationException(string.Concat("数据类型异常", data.Type.ToString()));
        }

        /// <summary>BuildNumberConstantOperation with the build's own services.</summary>
        public static Oper BuildNumberOperation(object address, object dataInfo, object context)
        {
            HmiServiceContainer services = ((IBuildContext)context).Services;
            return BuildNumberConstantOperation(address, dataInfo, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
        }

        /// <summary>
        /// Adds to (state true) or subtracts from (false) a word (code 259): the direction at bit 16, the two options at
        /// bits 21 and 22; the operands take the first, second and third value in that order, each a variable's address
        /// or a constant in the word's data type.
        /// </summary>
        public static Oper BuildFlaggedOperation(object address, bool state, bool firstOption, bool secondOption, object firstValue, object thirdValue, object secondValue, object context)
        {
            HmiServiceContainer services = ((IBuildContext)context).Services;
            DataType dataType = ((IWritableAddress)address).DataType;
            Oper result = BuildAddressOperation(259, address, context);
            result._flag |= (uint)((state ? 1 : 2) << 16);
            result._flag |= (uint)((firstOption ? 1 : 0) << 21);
            result._flag |= (uint)((secondOption ? 1 : 0) << 22);
            result._prm[0] = BuildOperand(firstValue, dataType, services);
            result._prm[1] = BuildOperand(secondValue, dataType, services);
            result._prm[2] = BuildOperand(thirdValue, dataType, services);
            return result;
        }

        private static Var BuildOperand(object value, DataType dataType, HmiServiceContainer services)
        {
            DataInfoBaseModel data = (DataInfoBaseModel)value;
            if (data.Type == NumberType.Variable)
            {
                return BuildTarget(data.Variable, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            }
            if (data.Type == NumberType.Constant)
            {
                return ValueConverter2.ConvertToVar(dataType, data.Constant);
            }
            throw new InvalidOperationException(string.Concat("NumberType数据异常", data.Type.ToString()));
        }

        /// <summary>
        /// Transfers data (code 1793): _prm[0] the element count (a variable or a constant), _prm[1] the source and
        /// _prm[2] the target; the transfer type's kind and width go into both operands' flags, bit 24 marks the
        /// second direction (TwoWay).
        /// </summary>
        public static Oper BuildDataTransmissionOperation(object transmissionSet, object context)
        {
            DataTransmissionSetModel setModel = (DataTransmissionSetModel)transmissionSet;
            HmiServiceContainer services = ((IBuildContext)context).Services;
            Oper result = new Oper { _flag = 1793 };
            if (setModel.RegisterNumberType == DataTransmissionRegisterNumberType.Variable)
            {
                result._prm[0] = BuildTarget(setModel.NumberVariableAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            }
            else if (setModel.RegisterNumberType == DataTransmissionRegisterNumberType.Constant)
            {
                result._prm[0] = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(setModel.NumberConstant));
            }
            else
            {
                throw new InvalidOperationException(string.Concat("DataTransmissionRegisterNumberType 数据异常", setModel.RegisterNumberType.ToString()));
            }

            if (setModel.DataType == DataTransmissionDataType.Word)
            {
                result._prm[1] = RegisterCompiler.BuildVarFromAddress(setModel.SourceWordAddress, context);
                result._prm[2] = RegisterCompiler.BuildVarFromAddress(setModel.TargetWordAddress, context);
                uint kind = 0;
                uint width = 0;
                if (setModel.IsUseTransportDatatype)
                {
                    switch (setModel.TransferDataType)
                    {
                        case TransferDataType.Int:
                            kind = 1;
                            width = 16;
                            break;
                        case TransferDataType.LongInt:
                            kind = 1;
                            width = 32;
                            break;
                        case TransferDataType.Float:
                            kind = 3;
                            break;
                        default:
                            kind = uint.MaxValue;
                            break;
                    }
                }
                if (kind != uint.MaxValue)
                {
                    BitHelper.SetBits(ref result._prm[1]._flag, 12, 4, kind);
                    BitHelper.SetBits(ref result._prm[2]._flag, 12, 4, kind);
                }
                if (width != 0)
                {
                    BitHelper.SetBits(ref result._prm[1]._flag, 16, 6, width);
                    BitHelper.SetBits(ref result._prm[2]._flag, 16, 6, width);
                }
            }
            else if (setModel.DataType == DataTransmissionDataType.Bit)
            {
                result._prm[1] = RegisterCompiler.BuildVarFromAddress(setModel.SourceBitAddress, context);
                result._prm[2] = RegisterCompiler.BuildVarFromAddress(setModel.TargetBitAddress, context);
            }
            else
            {
                throw new InvalidOperationException(string.Concat("DataTransmissionDataType 数据异常", setModel.DataType.ToString()));
            }

            if (setModel.DirectionType == DataTransmissionDirectionType.TwoWay)
            {
                BitHelper.SetBitOn(ref result._flag, 24);
            }
            return result;
        }

        /// <summary>BuildDataTransmissionOperation whose target is the status register, when the timer's trigger-and-break settings enable it.</summary>
        public static Oper BuildDataTransmissionWithRegister(object transmissionSet, object triggerAndBreak, object context)
        {
            Oper result = BuildDataTransmissionOperation(transmissionSet, context);
            TimerTriggerAndBreakModel triggerModel = (TimerTriggerAndBreakModel)triggerAndBreak;
            if (triggerModel.IsStatusRegister)
            {
                HmiServiceContainer services = ((IBuildContext)context).Services;
                result._obj = BuildTarget(triggerModel.StatusRegisterAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            }
            return result;
        }

        private static Oper BuildAddressOperation(uint code, object address, object context)
        {
            HmiServiceContainer services = ((IBuildContext)context).Services;
            return new Oper { _flag = code, _obj = BuildTarget(address, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache()) };
        }

        private static Var BuildTarget(object address, object registerTable, object deviceService, object addressLabelService, object deviceTagService, object variableTagService)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
            if (registerTable == null)
            {
                throw new ArgumentNullException("registerTable");
            }
            return RegisterCompiler.BuildAddressValue(address, registerTable, deviceService, addressLabelService, deviceTagService, variableTagService);
        }
    }
}
