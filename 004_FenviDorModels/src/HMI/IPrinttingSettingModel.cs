using System;
using FenviDor.Hmi.Address;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Printing of a table drawing: whether it prints, the address that triggers it and the
    /// windows printed as its header and footer.
    /// </summary>
    public interface IPrinttingSettingModel
    {
        bool UsePrintting { get; }

        IWritableAddress TriggerAddress { get; }

        bool IsPrintHeader { get; }

        Guid HeaderWindow { get; }

        bool IsPrintFooter { get; }

        Guid FooterWindow { get; }
    }
}
