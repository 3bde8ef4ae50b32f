/*
 * Converts the confirmation gesture, single click, double click or press and hold, between
 * ConfirmMethods and ConfirmMethodsDto, matching members by name in both directions and throwing
 * InvalidCastException for anything else.
 */
using System;
using FenviDor.Components.Parts.AlertAndEventPart;

namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    /// <summary>
    ///     审批方式到指定值的扩展
    /// </summary>
    public static class ConfirmMethodsExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static ConfirmMethodsDto ToDto(this ConfirmMethods confirmMethods)
        {
            // The input is tested as one value against each case, so a value that is not exactly
            // one named member matches none and throws.
            switch (confirmMethods)
            {
                case ConfirmMethods.SingleClick:
                    return ConfirmMethodsDto.SingleClick;
                case ConfirmMethods.DoubleClick:
                    return ConfirmMethodsDto.DoubleClick;
                case ConfirmMethods.PressAndHold:
                    return ConfirmMethodsDto.PressAndHold;
                default:
                    throw new InvalidCastException("unknown type:" + confirmMethods.GetType() + "." + confirmMethods);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static ConfirmMethods FromDto(this ConfirmMethodsDto confirmMethodsDto)
        {
            // FromDto undoes ToDto case for case: SingleClick on the Dto side comes back as
            // SingleClick.
            switch (confirmMethodsDto)
            {
                case ConfirmMethodsDto.SingleClick:
                    return ConfirmMethods.SingleClick;
                case ConfirmMethodsDto.DoubleClick:
                    return ConfirmMethods.DoubleClick;
                case ConfirmMethodsDto.PressAndHold:
                    return ConfirmMethods.PressAndHold;
                default:
                    throw new InvalidCastException("unknown type:" + confirmMethodsDto.GetType() + "." +
                                                   confirmMethodsDto);
            }
        }
    }
}
