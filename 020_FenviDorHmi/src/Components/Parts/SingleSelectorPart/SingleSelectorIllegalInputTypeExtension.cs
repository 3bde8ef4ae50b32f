/*
 * Converts SingleSelectorIllegalInputType to its DTO and back for ShowErrorState and
 * KeepCurrentState, pairing members by name so that FromDto(ToDto(x)) returns x for both.
 */
using System;
using FenviDor.Components.Parts.SingleSelectorPart;

namespace FenviDor.Hmi.Components.Parts.SingleSelectorPart
{
    public static class SingleSelectorIllegalInputTypeExtension
    {
        public static SingleSelectorIllegalInputTypeDto ToDto(this SingleSelectorIllegalInputType singleSelectorIllegalInputType)
        {
            switch (singleSelectorIllegalInputType)
            {
                case SingleSelectorIllegalInputType.ShowErrorState:
                    return SingleSelectorIllegalInputTypeDto.ShowErrorState;

                case SingleSelectorIllegalInputType.KeepCurrentState:
                    return SingleSelectorIllegalInputTypeDto.KeepCurrentState;

                default:
                    // There is no fallback: a value outside the two members throws
                    // InvalidCastException instead of being mapped to either listed member. The
                    // message names the type and gives the value's text.
                    throw new InvalidCastException("unknown type:" + singleSelectorIllegalInputType.GetType()
                        + "." + singleSelectorIllegalInputType);
            }
        }

        public static SingleSelectorIllegalInputType FromDto(this SingleSelectorIllegalInputTypeDto singleSelectorIllegalInputTypeDto)
        {
            switch (singleSelectorIllegalInputTypeDto)
            {

                case SingleSelectorIllegalInputTypeDto.ShowErrorState:
                    return SingleSelectorIllegalInputType.ShowErrorState;

                case SingleSelectorIllegalInputTypeDto.KeepCurrentState:
                    return SingleSelectorIllegalInputType.KeepCurrentState;
                default:
                    // The DTO direction applies the same rule. A member added to either enum needs
                    // a case here and in ToDto before it converts both ways.
                    throw new InvalidCastException("unknown type:" + singleSelectorIllegalInputTypeDto.GetType()
                        + "." + singleSelectorIllegalInputTypeDto);
            }
        }
    }
}
