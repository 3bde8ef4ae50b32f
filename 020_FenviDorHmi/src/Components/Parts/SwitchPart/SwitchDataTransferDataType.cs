/*
 * Two enums for data transfer: the Word or Bit data type, and whether the register count is a
 * variable or a constant. Only the register-count members carry ResourceKey strings.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchDataTransferDataType
    {
        Word,

        Bit
    }

    public enum SwitchDataTransferRegisterCountType
    {
        [ResourceKey("FenviDor.Components.Parts.SwitchPart.SwitchDataTransferRegisterCountType.Variable")]
        Variable,

        [ResourceKey("FenviDor.Components.Parts.SwitchPart.SwitchDataTransferRegisterCountType.Const")]
        Const
    }
}
