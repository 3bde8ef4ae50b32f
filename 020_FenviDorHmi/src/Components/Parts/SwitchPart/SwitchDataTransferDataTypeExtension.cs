/*
 * Translates SwitchDataTransferDataType into SwitchDataTransferDataTypeDto and back, with Word and
 * Bit as the only handled members on both sides. Each switch picks the same-named member, so the
 * numbering of the two enums may differ.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    static public class SwitchDataTransferDataTypeExtension
    {
        /// <summary>
        /// Word is tested before Bit, but because the labels are distinct constants the order never
        /// changes which case runs.
        /// </summary>
        static public FenviDor.Components.Parts.SwitchPart.SwitchDataTransferDataTypeDto ToDto(this SwitchDataTransferDataType switchDataTransferDataType)
        {
            switch (switchDataTransferDataType)
            {
            case SwitchDataTransferDataType.Word:
                return FenviDor.Components.Parts.SwitchPart.SwitchDataTransferDataTypeDto.Word;
            case SwitchDataTransferDataType.Bit:
                return FenviDor.Components.Parts.SwitchPart.SwitchDataTransferDataTypeDto.Bit;
            }
            throw new System.InvalidCastException("unknown type:" + switchDataTransferDataType.GetType()?.ToString() + "." + switchDataTransferDataType.ToString());
        }
        static public SwitchDataTransferDataType FromDto(this FenviDor.Components.Parts.SwitchPart.SwitchDataTransferDataTypeDto switchDataTransferDataTypeDto)
        {
            switch (switchDataTransferDataTypeDto)
            {
            case FenviDor.Components.Parts.SwitchPart.SwitchDataTransferDataTypeDto.Word:
                return SwitchDataTransferDataType.Word;
            case FenviDor.Components.Parts.SwitchPart.SwitchDataTransferDataTypeDto.Bit:
                return SwitchDataTransferDataType.Bit;
            }
            // Any other Dto value throws InvalidCastException rather than falling back to Word or
            // Bit.
            throw new System.InvalidCastException("unknown type:" + switchDataTransferDataTypeDto.GetType()?.ToString() + "." + switchDataTransferDataTypeDto.ToString());
        }
    }
}
