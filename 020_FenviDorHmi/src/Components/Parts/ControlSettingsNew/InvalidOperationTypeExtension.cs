/*
 * Converts the HMI setting for what happens on an invalid operation to its DTO enum and back, one
 * member at a time. The four members (None, Hidden, ShowInvalidMark, Disable) each map to their
 * namesake. ToDto and FromDto undo each other for these four, so FromDto(x.ToDto()) returns x. Any
 * other value, such as an integer cast into the enum, matches no case in either switch and raises
 * InvalidCastException rather than a default.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.ControlSettingsNew
{
    /// <summary>
    /// 无效操作类型扩展
    /// </summary>
    public static class InvalidOperationTypeExtension
    {
        /// <summary>
        /// ToDto
        /// </summary>
        /// <param name="invalidOperationType"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto ToDto(this InvalidOperationType invalidOperationType)
        {
            // Members are matched by name in code, not by numeric value, so the two enums may
            // number their members differently without changing the result.
            switch (invalidOperationType)
            {
                case InvalidOperationType.None:
                    return FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto.None;
                case InvalidOperationType.Hidden:
                    return FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto.Hidden;
                case InvalidOperationType.ShowInvalidMark:
                    return FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto.ShowInvalidMark;
                case InvalidOperationType.Disable:
                    return FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto.Disable;
            }
            // Reached only when no case matched. The message joins the enum's full type name and
            // the value, and an undefined value prints as its number, e.g. ".7".
            throw new InvalidCastException("unknown type:" + invalidOperationType.GetType() + "." + invalidOperationType);
        }

        /// <summary>
        /// FromDto
        /// </summary>
        /// <param name="invalidOperationTypeDto"></param>
        /// <returns></returns>
        public static InvalidOperationType FromDto(this FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto invalidOperationTypeDto)
        {
            // Reverse of ToDto: a member added to the DTO enum needs a case here as well, or
            // reading it back ends in the throw below.
            switch (invalidOperationTypeDto)
            {
                case FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto.None:
                    return InvalidOperationType.None;
                case FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto.Hidden:
                    return InvalidOperationType.Hidden;
                case FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto.ShowInvalidMark:
                    return InvalidOperationType.ShowInvalidMark;
                case FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto.Disable:
                    return InvalidOperationType.Disable;
            }
            // The message names the DTO type, which shows that the bad value came from the
            // transfer side.
            throw new InvalidCastException("unknown type:" + invalidOperationTypeDto.GetType() + "." + invalidOperationTypeDto);
        }
    }
}
