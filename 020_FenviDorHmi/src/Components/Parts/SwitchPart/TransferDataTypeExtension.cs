/*
 * Converts TransferDataType to TransferDataTypeDto and back for Int, Float, LongInt and String
 * through two mirrored switches that match by member name. Each listed member survives a round
 * trip unchanged, e.g. LongInt goes to TransferDataTypeDto.LongInt and back to
 * TransferDataType.LongInt, and no state links the two methods.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    static public class TransferDataTypeExtension
    {
        /// <summary>
        /// Only the enum tag is translated; no value of the named data type is read or converted
        /// here.
        /// </summary>
        static public FenviDor.Components.Parts.SwitchPart.TransferDataTypeDto ToDto(this TransferDataType transferDataType)
        {
            switch (transferDataType)
            {
            case TransferDataType.Int:
                return FenviDor.Components.Parts.SwitchPart.TransferDataTypeDto.Int;
            case TransferDataType.Float:
                return FenviDor.Components.Parts.SwitchPart.TransferDataTypeDto.Float;
            case TransferDataType.LongInt:
                return FenviDor.Components.Parts.SwitchPart.TransferDataTypeDto.LongInt;
            case TransferDataType.String:
                return FenviDor.Components.Parts.SwitchPart.TransferDataTypeDto.String;
            }
            // A value outside the four cases throws InvalidCastException; the switch does not fall
            // back to Int.
            throw new System.InvalidCastException("unknown type:" + transferDataType.GetType()?.ToString() + "." + transferDataType.ToString());
        }
        static public TransferDataType FromDto(this FenviDor.Components.Parts.SwitchPart.TransferDataTypeDto transferDataTypeDto)
        {
            switch (transferDataTypeDto)
            {
            case FenviDor.Components.Parts.SwitchPart.TransferDataTypeDto.Int:
                return TransferDataType.Int;
            case FenviDor.Components.Parts.SwitchPart.TransferDataTypeDto.Float:
                return TransferDataType.Float;
            case FenviDor.Components.Parts.SwitchPart.TransferDataTypeDto.LongInt:
                return TransferDataType.LongInt;
            case FenviDor.Components.Parts.SwitchPart.TransferDataTypeDto.String:
                return TransferDataType.String;
            }
            // The reverse switch lists the same four names, so it fails the same way on anything
            // else.
            throw new System.InvalidCastException("unknown type:" + transferDataTypeDto.GetType()?.ToString() + "." + transferDataTypeDto.ToString());
        }
    }
}
