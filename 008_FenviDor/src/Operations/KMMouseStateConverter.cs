/*
 * Builds ActionItem commands for HMI actions. Each public method returns a new item with a numeric
 * code in xeD6E3sEGt, and where needed a target address in nhk6Pf1KN6 and operands in the
 * mtt6zduWNr slots. Addresses go through AddressModelFactory.iicSekZhMZ, which takes the address
 * plus four services. Methods given an object context get those four services from the
 * IBuildContext Services container through GetServices; the others receive them as parameters.
 * Literal operands are boxed through ValueBoxer according to a DataType, and every method is
 * static with no shared state, so calls can come in any order.
 */
using System;
using Torvoto;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet;
using FenviDor.Hmi.Models.Data;
using BuildContexts;

namespace Operations
{
    internal sealed class KMMouseStateConverter
    {
        /// <summary>
        /// ORs 1025 into xeD6E3sEGt of the new item and puts the window Guid, boxed by
        /// ValueBoxer.RVKtViqmSO, in operand slot 0; no address is set.
        /// </summary>
        public static ActionItem BuildGuidRequest(Guid windowId)
        {
            ActionItem command = new ActionItem();
            command.xeD6E3sEGt |= 1025u;
            command.mtt6zduWNr[0] = ValueBoxer.RVKtViqmSO(windowId);

            return command;
        }

        /// <summary>
        /// Rejects a null info or registerLibService and passes the other three services on
        /// unchecked. SetOn maps to code 1 and SetOff to code 2; any other SwitchType leaves
        /// xeD6E3sEGt as the ActionItem constructor left it.
        /// </summary>
        public static ActionItem BuildSwitchRequest(object info, SwitchType switchType, object registerLibService, object secondaryService, object thirdService, object fourthService)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (registerLibService == null)
            {
                throw new ArgumentNullException("registerLibService");
            }

            ActionItem command = new ActionItem
            {
                nhk6Pf1KN6 = AddressModelFactory.iicSekZhMZ(info, registerLibService, secondaryService, thirdService, fourthService)
            };

            if (switchType == SwitchType.SetOn)
            {
                command.xeD6E3sEGt = 1u;
            }
            else if (switchType == SwitchType.SetOff)
            {
                command.xeD6E3sEGt = 2u;
            }

            command.nhk6Pf1KN6 = AddressModelFactory.iicSekZhMZ(info, registerLibService, secondaryService, thirdService, fourthService);
            return command;
        }

        /// <summary>
        /// Same shape as BuildSwitchRequest but driven by a bool: true gives code 1 and false gives
        /// code 2, the same codes SetOn and SetOff produce.
        /// </summary>
        public static ActionItem BuildBooleanRequest(object info, bool isOn, object registerLibService, object secondaryService, object thirdService, object fourthService)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (registerLibService == null)
            {
                throw new ArgumentNullException("registerLibService");
            }

            ActionItem command = new ActionItem
            {
                nhk6Pf1KN6 = AddressModelFactory.iicSekZhMZ(info, registerLibService, secondaryService, thirdService, fourthService)
            };
            command.xeD6E3sEGt = (uint)(isOn ? 1 : 2);
            command.nhk6Pf1KN6 = AddressModelFactory.iicSekZhMZ(info, registerLibService, secondaryService, thirdService, fourthService);
            return command;
        }

        /// <summary>
        /// Writes a constant to an address with code 257 after rejecting a null info,
        /// registerLibService or value. info must be an AddressModel, or the cast in the switch
        /// throws InvalidCastException.
        /// </summary>
        public static ActionItem BuildDataRequest(object info, object value, object registerLibService, object secondaryService, object thirdService, object fourthService)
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

            ActionItem command = new ActionItem
            {
                xeD6E3sEGt = 257u,
                nhk6Pf1KN6 = AddressModelFactory.iicSekZhMZ(info, registerLibService, secondaryService, thirdService, fourthService)
            };

            // Converts value to the CLR type that matches the address DataType and boxes it into
            // slot 0. Convert throws FormatException on an unparsable string and OverflowException
            // when the value is out of range, e.g. 70000 for a UInt16 address. Bcd16 and Bcd32
            // share the plain unsigned paths, so no BCD encoding happens here. Any DataType not
            // listed leaves slot 0 unset without an error.
            switch (((AddressModel)info).DataType)
            {
                case DataType.UInt16:
                case DataType.Bcd16:
                    command.mtt6zduWNr[0] = ValueBoxer.JU5t9SYPbO(Convert.ToUInt16(value));
                    break;
                case DataType.Int16:
                    command.mtt6zduWNr[0] = ValueBoxer.jl4tec8hnH(Convert.ToInt16(value));
                    break;
                case DataType.UInt32:
                case DataType.Bcd32:
                    command.mtt6zduWNr[0] = ValueBoxer.QsZtbHGSm7(Convert.ToUInt32(value));
                    break;
                case DataType.Int32:
                    command.mtt6zduWNr[0] = ValueBoxer.TTStq59p4n(Convert.ToInt32(value));
                    break;
                case DataType.Float:
                    command.mtt6zduWNr[0] = ValueBoxer.CDatTimd4O(Convert.ToSingle(value));
                    break;
                case DataType.Double:
                    command.mtt6zduWNr[0] = ValueBoxer.CxBt117OMx(Convert.ToDouble(value));
                    break;
            }

            return command;
        }

        /// <summary>
        /// Writes a number given either as another address or as a constant, taking the four
        /// services from context. With NumberType.Variable the result uses code 257, and slot 0
        /// holds the variable's address built by iicSekZhMZ instead of a boxed value. With Constant
        /// it delegates to BuildDataRequest, which also rejects a null Constant.
        /// </summary>
        public static ActionItem BuildNumberRequest(object info, object dataInfo, object context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (dataInfo == null)
            {
                throw new ArgumentNullException("dataInfo");
            }

            DataInfoBaseModel data = (DataInfoBaseModel)dataInfo;
            ServiceContainer services = GetServices(context);

            if (data.Type == NumberType.Variable)
            {
                ActionItem command = new ActionItem
                {
                    xeD6E3sEGt = 257u,
                    nhk6Pf1KN6 = AddressModelFactory.iicSekZhMZ(info, services.QJbjWralhD, services.CKuLUGMXpg, services.XbXjjh89WP, services.Jj2j6ZjAxU)
                };
                command.mtt6zduWNr[0] = AddressModelFactory.iicSekZhMZ(data.Variable, services.QJbjWralhD, services.CKuLUGMXpg, services.XbXjjh89WP, services.Jj2j6ZjAxU);
                return command;
            }
            // Any NumberType other than Variable and Constant throws, with the offending type
            // appended to the message.
            if (data.Type != NumberType.Constant)
            {
                throw new InvalidOperationException("数据类型异常" + data.Type);
            }

            return BuildDataRequest(info, data.Constant, services.QJbjWralhD, services.CKuLUGMXpg, services.XbXjjh89WP, services.Jj2j6ZjAxU);
        }

        /// <summary>
        /// Same logic as BuildNumberRequest, except that the four services arrive as parameters
        /// instead of through GetServices.
        /// </summary>
        public static ActionItem BuildTypedNumberRequest(object info, object dataInfo, object registerLibService, object secondaryService, object thirdService, object fourthService)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (dataInfo == null)
            {
                throw new ArgumentNullException("dataInfo");
            }

            DataInfoBaseModel data = (DataInfoBaseModel)dataInfo;

            if (data.Type == NumberType.Variable)
            {
                ActionItem command = new ActionItem
                {
                    xeD6E3sEGt = 257u,
                    nhk6Pf1KN6 = AddressModelFactory.iicSekZhMZ(info, registerLibService, secondaryService, thirdService, fourthService)
                };
                command.mtt6zduWNr[0] = AddressModelFactory.iicSekZhMZ(data.Variable, registerLibService, secondaryService, thirdService, fourthService);
                return command;
            }
            if (data.Type != NumberType.Constant)
            {
                throw new InvalidOperationException("数据类型异常" + data.Type);
            }

            return BuildDataRequest(info, data.Constant, registerLibService, secondaryService, thirdService, fourthService);
        }

        /// <summary>
        /// Has no null checks: a null address reaches .DataType and throws NullReferenceException.
        /// The DataType is read once, so VU27Gohd5y converts all three operands to that same type.
        /// </summary>
        public static ActionItem BuildFlaggedRequest(object address, bool isOn, bool firstFlag, bool secondFlag, object firstValue, object thirdValue, object secondValue, object context)
        {
            ServiceContainer services = GetServices(context);
            DataType dataType = ((AddressModel)address).DataType;

            ActionItem command = new ActionItem
            {
                xeD6E3sEGt = 259u,
                nhk6Pf1KN6 = AddressModelFactory.iicSekZhMZ(address, services.QJbjWralhD, services.CKuLUGMXpg, services.XbXjjh89WP, services.Jj2j6ZjAxU)
            };
            // Packs the flags above the base code 259. Bits 16–17 hold 1 when isOn is true and 2
            // otherwise, bit 21 is firstFlag and bit 22 is secondFlag. Example: isOn true,
            // firstFlag true and secondFlag false give 259 | 65536 | 2097152 = 2162947.
            command.xeD6E3sEGt |= (uint)((isOn ? 1 : 2) << 16);
            command.xeD6E3sEGt |= (uint)((firstFlag ? 1 : 0) << 21);
            command.xeD6E3sEGt |= (uint)((secondFlag ? 1 : 0) << 22);
            // Slot 0 takes firstValue, slot 1 takes secondValue (the seventh parameter) and slot 2
            // takes thirdValue (the sixth), so the parameter order differs from the slot order.
            command.mtt6zduWNr[0] = QO272Ht3poF1OwegWXc.eZ8k3Ajzn1XpKQLAqOS.VU27Gohd5y(firstValue, dataType, services.QJbjWralhD, services.CKuLUGMXpg, services.XbXjjh89WP, services.Jj2j6ZjAxU);
            command.mtt6zduWNr[1] = QO272Ht3poF1OwegWXc.eZ8k3Ajzn1XpKQLAqOS.VU27Gohd5y(secondValue, dataType, services.QJbjWralhD, services.CKuLUGMXpg, services.XbXjjh89WP, services.Jj2j6ZjAxU);
            command.mtt6zduWNr[2] = QO272Ht3poF1OwegWXc.eZ8k3Ajzn1XpKQLAqOS.VU27Gohd5y(thirdValue, dataType, services.QJbjWralhD, services.CKuLUGMXpg, services.XbXjjh89WP, services.Jj2j6ZjAxU);

            return command;
        }

        /// <summary>
        /// Code 1537 with no address and no operands.
        /// </summary>
        public static ActionItem CreateEmptyRequest()
        {
            return new ActionItem { xeD6E3sEGt = 1537u };
        }

        /// <summary>
        /// Builds a data transfer command with code 1793: slot 0 holds the register number, slot 1
        /// the source and slot 2 the target. setting must be a DataTransmissionSetModel. The
        /// register number type and the data type must each be one of the two handled values, or
        /// InvalidOperationException is thrown after the item is already partly filled.
        /// </summary>
        public static ActionItem BuildDataTransmissionRequest(object setting, object context)
        {
            DataTransmissionSetModel set = (DataTransmissionSetModel)setting;
            ActionItem command = new ActionItem { xeD6E3sEGt = 1793u };

            DataTransmissionRegisterNumberType registerNumberType = set.RegisterNumberType;
            // A Variable register number is sent as an address built from NumberVariableAddress
            // with the context's services. A Constant is converted to UInt32 and boxed, so a
            // negative or non-numeric NumberConstant throws from Convert. GetServices is called in
            // this branch only.
            if (registerNumberType == DataTransmissionRegisterNumberType.Variable)
            {
                ServiceContainer services = GetServices(context);
                command.mtt6zduWNr[0] = AddressModelFactory.iicSekZhMZ(set.NumberVariableAddress, services.QJbjWralhD, services.CKuLUGMXpg, services.XbXjjh89WP, services.Jj2j6ZjAxU);
            }
            else if (registerNumberType == DataTransmissionRegisterNumberType.Constant)
            {
                command.mtt6zduWNr[0] = ValueBoxer.QsZtbHGSm7(Convert.ToUInt32(set.NumberConstant));
            }
            else
            {
                throw new InvalidOperationException("DataTransmissionRegisterNumberType 数据异常" + set.RegisterNumberType);
            }

            DataTransmissionDataType dataType = set.DataType;
            // Word and Bit addresses are built by pIPSks62Uk, which receives the raw context
            // rather than the extracted services.
            if (dataType == DataTransmissionDataType.Word)
            {
                command.mtt6zduWNr[1] = AddressModelFactory.pIPSks62Uk(set.SourceWordAddress, context);
                command.mtt6zduWNr[2] = AddressModelFactory.pIPSks62Uk(set.TargetWordAddress, context);

                // Source and target always get identical SetBits calls. Without
                // IsUseTransportDatatype, SetBits is called with (12, 4, 0). Int16 and Int32 pass
                // 1 for (12, 4) and also pass 16 or 32 for (16, 6). Float passes 3 for (12, 4) and
                // leaves (16, 6) untouched. Any other TransferDataType changes nothing.
                if (!set.IsUseTransportDatatype)
                {
                    BitHelper.SetBits(ref ((AddressValue)command.mtt6zduWNr[1]).QNUOdboCHH, 12, 4, 0);
                    BitHelper.SetBits(ref ((AddressValue)command.mtt6zduWNr[2]).QNUOdboCHH, 12, 4, 0);
                }
                else
                {
                    switch (set.TransferDataType)
                    {
                        case TransferDataType.Int16:
                            BitHelper.SetBits(ref ((AddressValue)command.mtt6zduWNr[1]).QNUOdboCHH, 12, 4, 1);
                            BitHelper.SetBits(ref ((AddressValue)command.mtt6zduWNr[2]).QNUOdboCHH, 12, 4, 1);
                            BitHelper.SetBits(ref ((AddressValue)command.mtt6zduWNr[1]).QNUOdboCHH, 16, 6, 16);
                            BitHelper.SetBits(ref ((AddressValue)command.mtt6zduWNr[2]).QNUOdboCHH, 16, 6, 16);
                            break;
                        case TransferDataType.Int32:
                            BitHelper.SetBits(ref ((AddressValue)command.mtt6zduWNr[1]).QNUOdboCHH, 12, 4, 1);
                            BitHelper.SetBits(ref ((AddressValue)command.mtt6zduWNr[2]).QNUOdboCHH, 12, 4, 1);
                            BitHelper.SetBits(ref ((AddressValue)command.mtt6zduWNr[1]).QNUOdboCHH, 16, 6, 32);
                            BitHelper.SetBits(ref ((AddressValue)command.mtt6zduWNr[2]).QNUOdboCHH, 16, 6, 32);
                            break;
                        case TransferDataType.Float:
                            BitHelper.SetBits(ref ((AddressValue)command.mtt6zduWNr[1]).QNUOdboCHH, 12, 4, 3);
                            BitHelper.SetBits(ref ((AddressValue)command.mtt6zduWNr[2]).QNUOdboCHH, 12, 4, 3);
                            break;
                    }
                }
            }
            else if (dataType == DataTransmissionDataType.Bit)
            {
                // Bit transfers keep the addresses from pIPSks62Uk as they are, with no SetBits
                // adjustment.
                command.mtt6zduWNr[1] = AddressModelFactory.pIPSks62Uk(set.SourceBitAddress, context);
                command.mtt6zduWNr[2] = AddressModelFactory.pIPSks62Uk(set.TargetBitAddress, context);
            }
            else
            {
                throw new InvalidOperationException("DataTransmissionDataType 数据异常" + set.DataType);
            }

            // TargetToSource sets bit 24 of the code, so 1793 becomes 1793 + 16777216 = 16779009.
            // Any other direction leaves the code at 1793.
            if (set.DirectionType == DataTransmissionDirectionType.TargetToSource)
            {
                BitHelper.SetBitOn(ref command.xeD6E3sEGt, 24);
            }

            return command;
        }

        /// <summary>
        /// Code 1282 with two operands, each boxed by NgNtF9ewjP as DataType.UInt32; no address is
        /// set.
        /// </summary>
        public static ActionItem BuildPairRequest(object first, object second)
        {
            ActionItem command = new ActionItem { xeD6E3sEGt = 1282u };
            command.mtt6zduWNr[0] = ValueBoxer.NgNtF9ewjP(DataType.UInt32, first);
            command.mtt6zduWNr[1] = ValueBoxer.NgNtF9ewjP(DataType.UInt32, second);
            return command;
        }

        /// <summary>
        /// BuildReadRequest, BuildWriteRequest, BuildBitRequest and BuildToggleRequest differ only
        /// in the code they pass to BuildAddressRequest: 1, 2, 3 and 4.
        /// </summary>
        public static ActionItem BuildReadRequest(object address, object context)
        {
            return BuildAddressRequest(address, context, 1u);
        }

        public static ActionItem BuildWriteRequest(object address, object context)
        {
            return BuildAddressRequest(address, context, 2u);
        }

        public static ActionItem BuildBitRequest(object address, object context)
        {
            return BuildAddressRequest(address, context, 3u);
        }

        public static ActionItem BuildToggleRequest(object address, object context)
        {
            return BuildAddressRequest(address, context, 4u);
        }

        /// <summary>
        /// Uses code 5 and stores value in slot 0 scaled by ten and truncated to a uint. Example:
        /// 12.34 gives 123.4 and then 123, so one decimal place survives.
        /// </summary>
        public static ActionItem BuildFloatRequest(object address, double value, object context)
        {
            ActionItem command = BuildAddressRequest(address, context, 5u);
            command.mtt6zduWNr[0] = ValueBoxer.QsZtbHGSm7((uint)(value * 10d));
            return command;
        }

        /// <summary>
        /// Same encoding as BuildFloatRequest but with code 6: 7.95 becomes 79.5 and then 79.
        /// </summary>
        public static ActionItem BuildDoubleRequest(object address, double value, object context)
        {
            ActionItem command = BuildAddressRequest(address, context, 6u);
            command.mtt6zduWNr[0] = ValueBoxer.QsZtbHGSm7((uint)(value * 10d));
            return command;
        }

        /// <summary>
        /// Code 513 with the given buildId boxed as UInt32 in slot 0; no address is set.
        /// </summary>
        public static ActionItem BuildIdentifyRequest(Guid windowId, uint buildId)
        {
            ActionItem command = new ActionItem { xeD6E3sEGt = 513u };
            command.mtt6zduWNr[0] = ValueBoxer.QsZtbHGSm7(Convert.ToUInt32(buildId));
            return command;
        }

        /// <summary>
        /// Same code 513, but the build id is looked up through windowService, which must be a
        /// WindowService. isMarked sets bit 28, so 513 becomes 268435969.
        /// </summary>
        public static ActionItem BuildSessionRequest(Guid windowId, bool isMarked, object windowService)
        {
            ActionItem command = new ActionItem { xeD6E3sEGt = 513u };
            if (isMarked)
            {
                BitHelper.SetBitOn(ref command.xeD6E3sEGt, 28);
            }
            command.mtt6zduWNr[0] = ValueBoxer.QsZtbHGSm7(Convert.ToUInt32(((WindowService)windowService).GetWindowBuildId(windowId)));
            return command;
        }

        /// <summary>
        /// Code 516 with only the optional bit 28 and no address or operands.
        /// </summary>
        public static ActionItem BuildConnectRequest(Guid windowId, bool isMarked)
        {
            ActionItem command = new ActionItem { xeD6E3sEGt = 516u };
            if (isMarked)
            {
                BitHelper.SetBitOn(ref command.xeD6E3sEGt, 28);
            }
            return command;
        }

        /// <summary>
        /// Code 514 with no payload.
        /// </summary>
        public static ActionItem CreateResetRequest()
        {
            return new ActionItem { xeD6E3sEGt = 514u };
        }

        /// <summary>
        /// Code 517 with no payload.
        /// </summary>
        public static ActionItem CreateStopRequest()
        {
            return new ActionItem { xeD6E3sEGt = 517u };
        }

        /// <summary>
        /// Code 515 with the window's build id in slot 0. Unlike BuildSessionRequest, it rejects a
        /// null windowService first. When isMarked is true, bit 28 is set after the payload, so 515
        /// becomes 268435971.
        /// </summary>
        public static ActionItem BuildOpenWindowRequest(Guid windowId, object windowService, bool isMarked = false)
        {
            if (windowService == null)
            {
                throw new ArgumentNullException("windowService");
            }

            ActionItem command = new ActionItem { xeD6E3sEGt = 515u };
            command.mtt6zduWNr[0] = ValueBoxer.QsZtbHGSm7(Convert.ToUInt32(((WindowService)windowService).GetWindowBuildId(windowId)));

            if (isMarked)
            {
                BitHelper.SetBitOn(ref command.xeD6E3sEGt, 28);
            }

            return command;
        }

        /// <summary>
        /// Shared by the fixed-code address builders. It rejects a null address, gets the four
        /// services from context and sets both the code and nhk6Pf1KN6 in one initializer. It sets
        /// no operands, so callers such as BuildFloatRequest fill slot 0 afterwards.
        /// </summary>
        private static ActionItem BuildAddressRequest(object address, object context, uint commandId)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            ServiceContainer services = GetServices(context);
            return new ActionItem
            {
                xeD6E3sEGt = commandId,
                nhk6Pf1KN6 = AddressModelFactory.iicSekZhMZ(address, services.QJbjWralhD, services.CKuLUGMXpg, services.XbXjjh89WP, services.Jj2j6ZjAxU)
            };
        }

        /// <summary>
        /// context must implement IBuildContext: any other type throws InvalidCastException, and
        /// null throws NullReferenceException on the Services access.
        /// </summary>
        private static ServiceContainer GetServices(object context)
        {
            return ((IBuildContext)context).Services;
        }
    }
}
