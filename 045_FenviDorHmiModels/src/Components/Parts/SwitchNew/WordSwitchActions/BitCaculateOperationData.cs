/*
 * Holds a bitwise-calculation setting, a mode and a digit, as a CSLA business object. The
 * constructor reads a DTO and SaveTo writes a fresh one back. The mode is converted between its
 * DTO and model enum forms with FromDto and ToDto in both directions, while the digit is copied
 * unchanged.
 */
using System;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Common;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;
using Csla;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    [Serializable]
    public class BitCaculateOperationData : ReversableBusinessBase<BitCaculateOperationData>
    {
        public static readonly PropertyInfo<SwitchBitwiseMode> BitwiseModeProperty
            = RegisterProperty<SwitchBitwiseMode>(c => c.BitwiseMode);
        public SwitchBitwiseMode BitwiseMode
        {
            get => this.GetProperty(BitwiseModeProperty);
            set => this.SetProperty(BitwiseModeProperty, value);
        }

        public static readonly PropertyInfo<uint> BitwiseDigitProperty
            = RegisterProperty<uint>(c => c.BitwiseDigit);
        public uint BitwiseDigit
        {
            get => this.GetProperty(BitwiseDigitProperty);
            set => this.SetProperty(BitwiseDigitProperty, value);
        }

        public BitCaculateOperationData(BitCaculateOperationDto dto)
        {
            // FromDto here and ToDto in SaveTo must stay inverse, or a save and reload would
            // change the stored mode.
            this.BitwiseMode = dto.BitwiseMode.FromDto();
            // Unsigned, so a negative digit cannot be stored.
            this.BitwiseDigit = dto.BitwiseDigit;
        }

        public BitCaculateOperationDto SaveTo()
        {
            return new BitCaculateOperationDto()
            {
                BitwiseMode = this.BitwiseMode.ToDto(),
                BitwiseDigit = this.BitwiseDigit,
            };
        }
    }
}
