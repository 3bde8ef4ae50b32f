/*
 * Builds an Oper record for a data-transfer switch action. It starts from a fixed flag value and
 * sets bit 24 when the transfer is two-way. It then fills three parameters: the transfer capacity
 * and the source and target addresses. Each is converted with the same five objects taken from the
 * build context's service container. Last, it rewrites the 12/4 bit field of the two address
 * parameters, and in some cases the 16/6 field, to match the action's transfer data type settings.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Text;
using global::System.Runtime.CompilerServices;

using global::Torvoto;
using global::FenviDor.Build.Common.Structs;

using global::FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using global::FenviDor.Hmi.Components.Parts.SwitchPart;

namespace SwitchTransfer
{
    /// <summary>
    /// Static helpers only; BuildTransferOper is an extension on object, so any value can call it,
    /// but the casts in the Read accessors throw InvalidCastException unless actionData and
    /// buildContext have the expected types.
    /// </summary>
    internal static class SwitchTransferOperFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Oper BuildTransferOper(this object actionData, object buildContext)
        {
            // Every built Oper starts from this same flag value before the optional two-way bit is
            // added.
            var oper = new Oper()
            {
                _flag = 1793
            };

            if (ReadIsTransferByTwoWay(actionData))
            {
                BitHelper.SetBitOn(ref oper._flag, 24);
            }

            // ReadServices is called again for each service argument, so each call re-reads
            // Services from the context. Capacity is converted as a RealPointer with both trailing
            // options false.
            oper._prm[0] = VariableConverters.VariableConverter.ConvertVariableValue(ReadTransferCapacity(actionData), global::FenviDor.Hmi.DataType.RealPointer, ReadServiceAddress(ReadServices(buildContext)), ReadServiceLength(ReadServices(buildContext)), ReadServiceOffset(ReadServices(buildContext)), ReadServiceWidth(ReadServices(buildContext)), ReadServiceStride(ReadServices(buildContext)), false, false);
            // Source and target addresses go through the same builder with identical service
            // arguments, so only the address value differs between _prm[1] and _prm[2].
            oper._prm[1] = VariableFactories.RegisterAddressBuilder.BuildAddress(ReadSourceAddress(actionData), ReadServiceAddress(ReadServices(buildContext)), ReadServiceLength(ReadServices(buildContext)), ReadServiceOffset(ReadServices(buildContext)), ReadServiceWidth(ReadServices(buildContext)), ReadServiceStride(ReadServices(buildContext)), false);
            oper._prm[2] = VariableFactories.RegisterAddressBuilder.BuildAddress(ReadTargetAddress(actionData), ReadServiceAddress(ReadServices(buildContext)), ReadServiceLength(ReadServices(buildContext)), ReadServiceOffset(ReadServices(buildContext)), ReadServiceWidth(ReadServices(buildContext)), ReadServiceStride(ReadServices(buildContext)), false);

            // Only the two enum values tested below change the address flags; any other value
            // returns the parameters exactly as the builders produced them.
            var transferDataType = ReadTransferDataType(actionData);
            if (transferDataType == SwitchDataTransferDataType.TransferDataTypeAsSourceDataType)
            {
                // Without a transport data type, both address parameters get 0 in the 12/4 field
                // and the method returns at once, skipping the switch.
                if (!ReadIsUseTransportDatatype(actionData))
                {
                    BitHelper.SetBits(ref oper._prm[1]._flag, 12, 4, 0);
                    BitHelper.SetBits(ref oper._prm[2]._flag, 12, 4, 0);
                    return oper;
                }

                // Transport types not listed here leave both address flags untouched.
                switch (ReadTransportDataType(actionData))
                {
                    // DWord and Word both write 1 into the 12/4 field and differ only in the 16/6
                    // field: 16 for DWord, 32 for Word.
                    case TransferDataType.DWord:
                        BitHelper.SetBits(ref oper._prm[1]._flag, 12, 4, 1);
                        BitHelper.SetBits(ref oper._prm[2]._flag, 12, 4, 1);
                        BitHelper.SetBits(ref oper._prm[1]._flag, 16, 6, 16);
                        BitHelper.SetBits(ref oper._prm[2]._flag, 16, 6, 16);
                        break;
                    case TransferDataType.Word:
                        BitHelper.SetBits(ref oper._prm[1]._flag, 12, 4, 1);
                        BitHelper.SetBits(ref oper._prm[2]._flag, 12, 4, 1);
                        BitHelper.SetBits(ref oper._prm[1]._flag, 16, 6, 32);
                        BitHelper.SetBits(ref oper._prm[2]._flag, 16, 6, 32);
                        break;
                    // Bit writes 3 into the 12/4 field and leaves the 16/6 field as built.
                    case TransferDataType.Bit:
                        BitHelper.SetBits(ref oper._prm[1]._flag, 12, 4, 3);
                        BitHelper.SetBits(ref oper._prm[2]._flag, 12, 4, 3);
                        break;
                }
            }
            else if (transferDataType == SwitchDataTransferDataType.TransferDataTypeAsTransportDataType)
            {
                // Here the transport setting is not read at all; both address parameters get 0 in
                // the 12/4 field.
                BitHelper.SetBits(ref oper._prm[1]._flag, 12, 4, 0);
                BitHelper.SetBits(ref oper._prm[2]._flag, 12, 4, 0);
            }

            return oper;
        }

        /// <summary>
        /// Each accessor below casts its untyped argument to one concrete type and returns a single
        /// member, so BuildTransferOper never names those types directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsTransferByTwoWay(object a) => ((DataTransferSwitchActionData)a).IsTransferByTwoWay;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadTransferCapacity(object a) => ((DataTransferSwitchActionData)a).TransferCapacity;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadServices(object a) => ((BuildContexts.BuildContext)a).Services;

        /// <summary>
        /// This accessor and the four after it take the container returned by ReadServices, not the
        /// build context itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadServiceAddress(object a) => ((DeviceHosting.StudioServiceContainer)a).GetTempStore();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadServiceLength(object a) => ((DeviceHosting.StudioServiceContainer)a).GetHmiProjectBuilder();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadServiceOffset(object a) => ((DeviceHosting.StudioServiceContainer)a).GetAddressLabelService();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadServiceWidth(object a) => ((DeviceHosting.StudioServiceContainer)a).GetWidthService();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadServiceStride(object a) => ((DeviceHosting.StudioServiceContainer)a).GetTagLibraryUpdater();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadSourceAddress(object a) => ((DataTransferSwitchActionData)a).SourceAddress;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadTargetAddress(object a) => ((DataTransferSwitchActionData)a).TargetAddress;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SwitchDataTransferDataType ReadTransferDataType(object a) => ((DataTransferSwitchActionData)a).TransferDataType;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsUseTransportDatatype(object a) => ((DataTransferSwitchActionData)a).IsUseTransportDatatype;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TransferDataType ReadTransportDataType(object a) => ((DataTransferSwitchActionData)a).TransportDataType;
    }
}
