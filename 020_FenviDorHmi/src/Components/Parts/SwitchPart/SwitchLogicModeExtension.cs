/*
 * Converts the nine SwitchLogicMode members, AND through Never, to SwitchLogicModeDto and back by
 * pairing members of the same name. Each direction is one switch expression, and anything without
 * an arm throws InvalidCastException.
 */
using System;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart;

public static class SwitchLogicModeExtension {
    public static SwitchLogicModeDto ToDto(this SwitchLogicMode switchLogicMode) {
        // Casing is kept as the enums spell it (AND beside In). Each arm names its target
        // explicitly, so the result never depends on both enums sharing underlying numbers.
        return switchLogicMode switch {
            SwitchLogicMode.AND => SwitchLogicModeDto.AND,
            SwitchLogicMode.OR => SwitchLogicModeDto.OR,
            SwitchLogicMode.XOR => SwitchLogicModeDto.XOR,
            SwitchLogicMode.NOT => SwitchLogicModeDto.NOT,
            SwitchLogicMode.In => SwitchLogicModeDto.In,
            SwitchLogicMode.Out => SwitchLogicModeDto.Out,
            SwitchLogicMode.On => SwitchLogicModeDto.On,
            SwitchLogicMode.Off => SwitchLogicModeDto.Off,
            SwitchLogicMode.Never => SwitchLogicModeDto.Never,
            _ => throw new InvalidCastException("unknown type:" + switchLogicMode.GetType() + "." + switchLogicMode)
        };
    }

    public static SwitchLogicMode FromDto(this SwitchLogicModeDto switchLogicModeDto) {
        // Must stay the mirror of ToDto: for example, Never becomes SwitchLogicModeDto.Never and
        // comes back as SwitchLogicMode.Never.
        return switchLogicModeDto switch {
            SwitchLogicModeDto.AND => SwitchLogicMode.AND,
            SwitchLogicModeDto.OR => SwitchLogicMode.OR,
            SwitchLogicModeDto.XOR => SwitchLogicMode.XOR,
            SwitchLogicModeDto.NOT => SwitchLogicMode.NOT,
            SwitchLogicModeDto.In => SwitchLogicMode.In,
            SwitchLogicModeDto.Out => SwitchLogicMode.Out,
            SwitchLogicModeDto.On => SwitchLogicMode.On,
            SwitchLogicModeDto.Off => SwitchLogicMode.Off,
            SwitchLogicModeDto.Never => SwitchLogicMode.Never,
            _ => throw new InvalidCastException("unknown type:" + switchLogicModeDto.GetType() + "." + switchLogicModeDto)
        };
    }
}
