/*
 * Action-list form of a formula transfer: the operation, two PLC addresses, a notice flag with its
 * address, and two formula Guids.
 */
using System;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer
{
    public interface ISwitchFormulaTransferModel
    {
        SwitchFormulaTransferType FormulaTransfer { get; }

        IWritableAddress PLCAddress { get; }

        IWritableAddress PLCSourceAddress { get; }

        bool IsNoticeAddress { get; }

        IWritableAddress NoticeAddress { get; }

        Guid FormulaSourceAddress { get; }

        Guid FormulaAddress { get; }
    }
}
