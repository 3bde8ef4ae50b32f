/*
 * Turns a data-transfer switch action into an Oper record for the build. Capacity, source address
 * and target address are each compiled with the same five services from the build context into
 * parameter slots 0, 1 and 2. Flag bits are then set from the action's transfer data type and
 * transport data type. The Read helpers are thin casts over the untyped arguments, so
 * BuildTransferOper needs an action-data object and an IBuildContext whose Services is an
 * HmiServiceContainer, or a cast throws InvalidCastException.
 */
namespace SwitchTransfer {
    internal static class SwitchOperBuilder {
        /// <summary>
        /// Order matters here: slots 1 and 2 must be compiled before the type branches write into
        /// their _flag fields, because assigning a compiled result afterwards would replace those
        /// flag edits.
        /// </summary>
        public static FenviDor.Build.Common.Structs.Oper BuildTransferOper(this object data, object context) {
            FenviDor.Build.Common.Structs.Oper oper = default;
            FenviDor.Hmi.Components.Parts.SwitchPart.SwitchDataTransferDataType transferDataType = default;
            FenviDor.Hmi.Components.Parts.SwitchPart.TransferDataType transportDataType = default;
            // Starts from the fixed flag value 1793. Bit index 24 is passed to BitHelper.SetBitOn
            // only for two-way transfers; otherwise the starting value is kept.
            oper = new FenviDor.Build.Common.Structs.Oper(){_flag = 1793u};
            if (ReadIsTransferByTwoWay(data)) {
                Torvoto.BitHelper.SetBitOn(ref oper._flag, 24);
            }
            // Capacity is converted as a Word with both trailing flags false. ReadServices is
            // evaluated again for each service argument, so each service comes from whatever
            // Services returns on that read.
            oper._prm[0] = VariableValueConversion.VariableConverter.ConvertVariableData(ReadTransferCapacity(data), FenviDor.Hmi.DataType.Word, ReadFirstSlotDetails(ReadServices(context)), ReadSecondSlotDetails(ReadServices(context)), ReadThirdSlotDetails(ReadServices(context)), ReadFourthSlotDetails(ReadServices(context)), ReadFifthSlotDetails(ReadServices(context)), false, false);
            // Source and target go through the same compiler call with identical service arguments
            // and false, so they differ only in the address passed.
            oper._prm[1] = AddressCompiler.RegisterCompiler.tLFZMMXjVV(ReadSourceAddress(data), ReadFirstSlotDetails(ReadServices(context)), ReadSecondSlotDetails(ReadServices(context)), ReadThirdSlotDetails(ReadServices(context)), ReadFourthSlotDetails(ReadServices(context)), ReadFifthSlotDetails(ReadServices(context)), false);
            oper._prm[2] = AddressCompiler.RegisterCompiler.tLFZMMXjVV(ReadTargetAddress(data), ReadFirstSlotDetails(ReadServices(context)), ReadSecondSlotDetails(ReadServices(context)), ReadThirdSlotDetails(ReadServices(context)), ReadFourthSlotDetails(ReadServices(context)), ReadFifthSlotDetails(ReadServices(context)), false);
            transferDataType = ReadSwitchTransferDataType(data);
            // Only the Word and Bit cases edit parameter flags; any other
            // SwitchDataTransferDataType value leaves slots 1 and 2 exactly as compiled.
            if (transferDataType == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchDataTransferDataType.Word) {
                if (ReadUsesTransportDataType(data)) {
                    transportDataType = ReadTransportDataType(data);
                    // Int and LongInt both pass 1 to SetBits with 12 and 4 and differ only in the
                    // value given with 16 and 6, 16 versus 32. Float passes 3 and makes no 16, 6
                    // call. A transport type matching none of the three leaves both flags
                    // untouched. Every call is applied to slots 1 and 2 alike.
                    if (transportDataType == FenviDor.Hmi.Components.Parts.SwitchPart.TransferDataType.Int) {
                        Torvoto.BitHelper.SetBits(ref oper._prm[1]._flag, 12, 4, 1);
                        Torvoto.BitHelper.SetBits(ref oper._prm[2]._flag, 12, 4, 1);
                        Torvoto.BitHelper.SetBits(ref oper._prm[1]._flag, 16, 6, 16);
                        Torvoto.BitHelper.SetBits(ref oper._prm[2]._flag, 16, 6, 16);
                    } else {
                        if (transportDataType == FenviDor.Hmi.Components.Parts.SwitchPart.TransferDataType.LongInt) {
                            Torvoto.BitHelper.SetBits(ref oper._prm[1]._flag, 12, 4, 1);
                            Torvoto.BitHelper.SetBits(ref oper._prm[2]._flag, 12, 4, 1);
                            Torvoto.BitHelper.SetBits(ref oper._prm[1]._flag, 16, 6, 32);
                            Torvoto.BitHelper.SetBits(ref oper._prm[2]._flag, 16, 6, 32);
                        } else {
                            if (transportDataType == FenviDor.Hmi.Components.Parts.SwitchPart.TransferDataType.Float) {
                                Torvoto.BitHelper.SetBits(ref oper._prm[1]._flag, 12, 4, 3);
                                Torvoto.BitHelper.SetBits(ref oper._prm[2]._flag, 12, 4, 3);
                            }
                        }
                    }
                }
                else {
                    // A Word transfer without a transport type passes 0 through the same 12, 4
                    // call, the same edit the Bit case makes below.
                    Torvoto.BitHelper.SetBits(ref oper._prm[1]._flag, 12, 4, 0);
                    Torvoto.BitHelper.SetBits(ref oper._prm[2]._flag, 12, 4, 0);
                }
            }
            else {
                if (transferDataType == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchDataTransferDataType.Bit) {
                    Torvoto.BitHelper.SetBits(ref oper._prm[1]._flag, 12, 4, 0);
                    Torvoto.BitHelper.SetBits(ref oper._prm[2]._flag, 12, 4, 0);
                }
            }
            return oper;
        }
        /// <summary>
        /// Each Read helper casts its argument directly, so an argument of the wrong type throws
        /// instead of yielding a default value.
        /// </summary>
        internal static bool ReadIsTransferByTwoWay(object data) {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions.DataTransferSwitchActionData)data).IsTransferByTwoWay;
        }
        internal static object ReadTransferCapacity(object data) {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions.DataTransferSwitchActionData)data).TransferCapacity;
        }
        internal static object ReadServices(object context) {
            return ((BuildContexts.IBuildContext)context).Services;
        }
        /// <summary>
        /// The five slot helpers return, in order, the register table, project, address label,
        /// device tag library and session cache services, the order in which every call above
        /// passes them.
        /// </summary>
        internal static object ReadFirstSlotDetails(object services) {
            return ((BuildServices.HmiServiceContainer)services).RegisterTableService();
        }
        internal static object ReadSecondSlotDetails(object services) {
            return ((BuildServices.HmiServiceContainer)services).HmiProjectService();
        }
        internal static object ReadThirdSlotDetails(object services) {
            return ((BuildServices.HmiServiceContainer)services).AddressLabelService();
        }
        internal static object ReadFourthSlotDetails(object services) {
            return ((BuildServices.HmiServiceContainer)services).DeviceTagLibraryService();
        }
        internal static object ReadFifthSlotDetails(object services) {
            return ((BuildServices.HmiServiceContainer)services).SessionCache();
        }
        internal static object ReadSourceAddress(object data) {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions.DataTransferSwitchActionData)data).SourceAddress;
        }
        internal static object ReadTargetAddress(object data) {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions.DataTransferSwitchActionData)data).TargetAddress;
        }
        internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchDataTransferDataType ReadSwitchTransferDataType(object data) {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions.DataTransferSwitchActionData)data).TransferDataType;
        }
        /// <summary>
        /// Checked before ReadTransportDataType is called, so the transport type is only read for
        /// Word transfers that enable it.
        /// </summary>
        internal static bool ReadUsesTransportDataType(object data) {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions.DataTransferSwitchActionData)data).IsUseTransportDatatype;
        }
        internal static FenviDor.Hmi.Components.Parts.SwitchPart.TransferDataType ReadTransportDataType(object data) {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions.DataTransferSwitchActionData)data).TransportDataType;
        }
    }
}
