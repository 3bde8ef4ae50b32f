/*
 * Extension method that turns a data-transfer switch action into a ResolvedAction. It starts from
 * a fixed value in KSvT8Hn1GP, optionally sets a two-way bit, and fills the first three slots of
 * ksJT74L4fI: a SINT value bound from the transfer capacity, then source and target address
 * entries resolved through four services taken from the build context. Bit fields of those two
 * entries are then adjusted according to the transfer data type and, for WORD, the optional
 * transport data type. The helper methods cast their object arguments to
 * DataTransferSwitchActionData, BuildContext or ServiceLocator, so passing another type throws
 * InvalidCastException.
 */
using Torvoto;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using DeviceRegisterMapping;
using kNEogpge0fKDklRqoXr;
using lyI22noo9JAaBVeBdf;
using oCGw5YNKWydGCqVMasa;
using pkMuyixn2D8kDtaRiPt;
using ServiceAccess;

namespace SwitchDataTransfer
{
    internal static class DataTransferSwitchBuilder
    {
        /// <summary>
        /// actionData must be a DataTransferSwitchActionData and context a BuildContext; the
        /// services are read from the context anew for each slot.
        /// </summary>
        public static ResolvedAction CreateDataTransferState(this object actionData, object context)
        {
            // ksJT74L4fI is treated as an object array that must already have at least three
            // slots; slots 1 and 2 are later cast to AddressRegister.
            ResolvedAction action = new ResolvedAction
            {
                KSvT8Hn1GP = 1793u
            };
            // Two-way transfer turns on bit 24 of the flag word; otherwise it stays as
            // initialised.
            if (ReadIsTransferByTwoWay(actionData))
            {
                BitHelper.SetBitOn(ref action.KSvT8Hn1GP, 24);
            }
            ((object[])action.ksJT74L4fI)[0] = ValueBinder.numiuSVt0d(GetTransferCapacity(actionData), DataType.SINT, GetServiceFieldOne(GetServices(context)), GetServiceFieldTwo(GetServices(context)), GetServiceFieldThree(GetServices(context)), GetServiceFieldFour(GetServices(context)), false, false);
            ((object[])action.ksJT74L4fI)[1] = BuildTransferEntry(GetSourceAddress(actionData), GetServiceFieldOne(GetServices(context)), GetServiceFieldTwo(GetServices(context)), GetServiceFieldThree(GetServices(context)), GetServiceFieldFour(GetServices(context)));
            ((object[])action.ksJT74L4fI)[2] = BuildTransferEntry(GetTargetAddress(actionData), GetServiceFieldOne(GetServices(context)), GetServiceFieldTwo(GetServices(context)), GetServiceFieldThree(GetServices(context)), GetServiceFieldFour(GetServices(context)));
            // Every branch below writes the same values into both entries, so source and target
            // always carry matching type fields.
            SwitchDataTransferDataType dataType = GetTransferDataType(actionData);
            if (dataType == SwitchDataTransferDataType.WORD)
            {
                // Without a transport type, WORD clears the (12, 4) field to 0, the same as BIT.
                if (!UsesTransportDataType(actionData))
                {
                    BitHelper.SetBits(ref ((AddressRegister)((object[])action.ksJT74L4fI)[1]).Wxo0JM0Tk7, 12, 4, 0);
                    BitHelper.SetBits(ref ((AddressRegister)((object[])action.ksJT74L4fI)[2]).Wxo0JM0Tk7, 12, 4, 0);
                }
                else
                {
                    // Only consulted when IsUseTransportDatatype is true.
                    TransferDataType transportType = GetTransportDataType(actionData);
                    switch (transportType)
                    {
                        // Signed16 sets field (12, 4) to 1 and field (16, 6) to 16.
                        case TransferDataType.Signed16:
                            BitHelper.SetBits(ref ((AddressRegister)((object[])action.ksJT74L4fI)[1]).Wxo0JM0Tk7, 12, 4, 1);
                            BitHelper.SetBits(ref ((AddressRegister)((object[])action.ksJT74L4fI)[2]).Wxo0JM0Tk7, 12, 4, 1);
                            BitHelper.SetBits(ref ((AddressRegister)((object[])action.ksJT74L4fI)[1]).Wxo0JM0Tk7, 16, 6, 16);
                            BitHelper.SetBits(ref ((AddressRegister)((object[])action.ksJT74L4fI)[2]).Wxo0JM0Tk7, 16, 6, 16);
                            break;
                        // Same as Signed16 except field (16, 6) gets 32.
                        case TransferDataType.Signed32:
                            BitHelper.SetBits(ref ((AddressRegister)((object[])action.ksJT74L4fI)[1]).Wxo0JM0Tk7, 12, 4, 1);
                            BitHelper.SetBits(ref ((AddressRegister)((object[])action.ksJT74L4fI)[2]).Wxo0JM0Tk7, 12, 4, 1);
                            BitHelper.SetBits(ref ((AddressRegister)((object[])action.ksJT74L4fI)[1]).Wxo0JM0Tk7, 16, 6, 32);
                            BitHelper.SetBits(ref ((AddressRegister)((object[])action.ksJT74L4fI)[2]).Wxo0JM0Tk7, 16, 6, 32);
                            break;
                        // Float sets field (12, 4) to 3 and leaves field (16, 6) as
                        // BuildTransferEntry produced it.
                        case TransferDataType.Float:
                            BitHelper.SetBits(ref ((AddressRegister)((object[])action.ksJT74L4fI)[1]).Wxo0JM0Tk7, 12, 4, 3);
                            BitHelper.SetBits(ref ((AddressRegister)((object[])action.ksJT74L4fI)[2]).Wxo0JM0Tk7, 12, 4, 3);
                            break;
                    }
                }
            }
            else if (dataType == SwitchDataTransferDataType.BIT)
            {
                // Data types other than WORD and BIT leave both entries as mapped.
                BitHelper.SetBits(ref ((AddressRegister)((object[])action.ksJT74L4fI)[1]).Wxo0JM0Tk7, 12, 4, 0);
                BitHelper.SetBits(ref ((AddressRegister)((object[])action.ksJT74L4fI)[2]).Wxo0JM0Tk7, 12, 4, 0);
            }
            return action;
        }

        internal static bool ReadIsTransferByTwoWay(object value)
        {
            return ((DataTransferSwitchActionData)value).IsTransferByTwoWay;
        }

        internal static object GetTransferCapacity(object value)
        {
            return ((DataTransferSwitchActionData)value).TransferCapacity;
        }

        /// <summary>
        /// Returns the ServiceLocator that the four field getters below read from.
        /// </summary>
        internal static object GetServices(object value)
        {
            return ((BuildContext)value).Services;
        }

        /// <summary>
        /// The four getters feed ValueBinder and BuildTransferEntry in the order ScreenStore,
        /// TagStore, AddressLabelService, ReportStore, which must match those parameter lists.
        /// </summary>
        internal static object GetServiceFieldOne(object value)
        {
            return ((ServiceLocator)value).ScreenStore;
        }

        internal static object GetServiceFieldTwo(object value)
        {
            return ((ServiceLocator)value).TagStore;
        }

        internal static object GetServiceFieldThree(object value)
        {
            return ((ServiceLocator)value).AddressLabelService;
        }

        internal static object GetServiceFieldFour(object value)
        {
            return ((ServiceLocator)value).ReportStore;
        }

        internal static object GetSourceAddress(object value)
        {
            return ((DataTransferSwitchActionData)value).SourceAddress;
        }

        /// <summary>
        /// Forwards to AddressMapper.d4H7RMotdX; the result must be an AddressRegister, because
        /// CreateDataTransferState casts it to one.
        /// </summary>
        internal static object BuildTransferEntry(object address, object screenStore, object tagStore, object addressLabelService, object reportStore)
        {
            return AddressMapper.d4H7RMotdX(address, screenStore, tagStore, addressLabelService, reportStore);
        }

        internal static object GetTargetAddress(object value)
        {
            return ((DataTransferSwitchActionData)value).TargetAddress;
        }

        internal static SwitchDataTransferDataType GetTransferDataType(object value)
        {
            return ((DataTransferSwitchActionData)value).TransferDataType;
        }

        /// <summary>
        /// Decides whether GetTransportDataType is used for WORD transfers.
        /// </summary>
        internal static bool UsesTransportDataType(object value)
        {
            return ((DataTransferSwitchActionData)value).IsUseTransportDatatype;
        }

        internal static TransferDataType GetTransportDataType(object value)
        {
            return ((DataTransferSwitchActionData)value).TransportDataType;
        }
    }
}
