/*
 * Action-list form of a data transfer: the data type, the register-count source, a count address,
 * and Source and Aim addresses, each in word and bit forms.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer
{
    public interface ISwitchDataTransferModel
    {
        SwitchDataTransferDataType SwitchDataTransferDataType { get; }

        SwitchDataTransferRegisterCountType SwitchDataTransferRegisterCountType { get; }

        IWritableAddress RegisterCountVariableWord { get; }

        IWritableAddress SourceAddressWord { get; }

        IWritableAddress SourceAddressBit { get; }

        IWritableAddress AimAddressWord { get; }

        IWritableAddress AimAddressBit { get; }
    }
}
