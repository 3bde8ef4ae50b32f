using System;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi
{
    /// <summary>
    /// Whether a table prints, on which trigger, with which header and footer windows, and which
    /// summary rows (maximum, minimum, average) it adds.
    /// </summary>
    public interface IPrinttingSettingModel
    {
        bool UsePrintting { get; }

        IWritableAddress TriggerAddress { get; }

        bool IsPrintHeader { get; }

        Guid HeaderWindow { get; }

        bool IsPrintFooter { get; }

        Guid FooterWindow { get; }

        bool IsPrinMax { get; }

        bool IsPrinMin { get; }

        bool IsPrinAvg { get; }
    }
}
