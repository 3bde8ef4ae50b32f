using System;
using System.ComponentModel;
using AddressCompiler;
using Conversion2;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Configurations;
using Torvoto;
using WindowLookups;

namespace Operations
{
    /// <summary>
    /// Turns an action's settings into an Oper record, for the builders that hand it the build's own services
    /// (HmiServiceContainer: register table, device model, address labels, device tags, variable tags, in that
    /// order, as RegisterCompiler.BuildAddressValue takes them). Written from its callers; each operation code is
    /// the one InstructionFactory writes for the same action: _flag holds the code, _obj the target address and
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
