/*
 * Converts CodeType to CodeTypeDto and back for QRCode and BarCode, pairing members by name so
 * that the numeric values of the two enums need not agree.
 */
using System;
using FenviDor.Components.Parts.QRCodePart;

namespace FenviDor.Hmi.Components.Parts.QRCodePart
{
    public static class CodeTypeExtension
    {
        public static CodeTypeDto ToDto(this CodeType codeType)
        {
            switch (codeType)
            {
                case CodeType.QRCode:
                    return CodeTypeDto.QRCode;

                case CodeType.BarCode:
                    return CodeTypeDto.BarCode;

                default:
                    // Any other value throws InvalidCastException, here and in FromDto, with the
                    // type and the value's text in the message. A new code type needs a case in
                    // both methods.
                    throw new InvalidCastException("unknown type:" + codeType.GetType()
                        + "." + codeType);
            }
        }

        public static CodeType FromDto(this CodeTypeDto codeTypeDto)
        {
            switch (codeTypeDto)
            {
                case CodeTypeDto.QRCode:
                    return CodeType.QRCode;

                case CodeTypeDto.BarCode:
                    return CodeType.BarCode;
                default:
                    throw new InvalidCastException("unknown type:" + codeTypeDto.GetType()
                        + "." + codeTypeDto);
            }
        }
    }
}
