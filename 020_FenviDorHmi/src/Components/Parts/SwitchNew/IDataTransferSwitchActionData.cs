/*
 * Data-transfer switch action: extends ISwitchAction with a word or bit data type, a
 * TransferCapacity variable, source and target addresses, and a TransportDataType paired with its
 * IsUseTransportDatatype flag.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchNew
{
    public interface IDataTransferSwitchActionData : ISwitchAction
    {
        #region Properties

        SwitchDataTransferDataType TransferDataType { get; }

        IVariable TransferCapacity { get; }

        INewAddress SourceAddress { get; }

        INewAddress TargetAddress { get; }

        bool IsUseTransportDatatype { get; }

        /// <summary>
        /// TransferDataType values are 1, 2, 4 and 8, not 0-based.
        /// </summary>
        TransferDataType TransportDataType { get; }

        #endregion
    }
}
