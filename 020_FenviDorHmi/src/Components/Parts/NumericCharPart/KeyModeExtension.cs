/*
 * Converts KeyMode values to KeyModeDto and back by matching each member to the same-named member
 * of the other enum, so the result never depends on the two enums sharing numeric values.
 */
using System;
using FenviDor.Components.Parts.NumericCharPart;

namespace FenviDor.Hmi.Components.Parts.NumericCharPart
{
    public static class KeyModeExtension
    {
        public static KeyModeDto ToDto(this KeyMode keyMode)
        {
            switch (keyMode)
            {
                case KeyMode.TouchControl:
                    return KeyModeDto.TouchControl;

                case KeyMode.BitControl:
                    return KeyModeDto.BitControl;

                default:
                    // Any value without a case, such as an integer cast to KeyMode, throws here. A
                    // new member needs a case in both ToDto and FromDto before it converts in
                    // either direction.
                    throw new InvalidCastException("unknown type:" + keyMode.GetType()
                        + "." + keyMode);
            }
        }

        public static KeyMode FromDto(this KeyModeDto keyModeDto)
        {
            switch (keyModeDto)
            {
                case KeyModeDto.TouchControl:
                    return KeyMode.TouchControl;

                case KeyModeDto.BitControl:
                    return KeyMode.BitControl;
                default:
                    throw new InvalidCastException("unknown type:" + keyModeDto.GetType()
                        + "." + keyModeDto);
            }
        }
    }
}
