/*
 * Converts CloseCondition values to CloseConditionDto and back through two extension methods, so
 * callers write value.ToDto() or dto.FromDto(). Each member maps to the member of the same name on
 * the other side, matched by name rather than by numeric value. As a result, ToDto followed by
 * FromDto returns the starting value for each of the four listed members. Any other value makes
 * either method throw instead of picking a fallback.
 */
using System;
using FenviDor.Components.Parts.TimerPart;

namespace FenviDor.Hmi.Components.Parts.TimerPart
{
    /// <summary>
    /// 終了条件拡張クラス
    /// </summary>
    public static class CloseConditionExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static CloseConditionDto ToDto(this CloseCondition closeCondition)
        {
            // A member added to CloseCondition needs a case here and a matching case in FromDto;
            // otherwise it falls to default and throws.
            switch (closeCondition)
            {
                case CloseCondition.WindowsClose:
                    return CloseConditionDto.WindowsClose;
                case CloseCondition.InsufficientCondition:
                    return CloseConditionDto.InsufficientCondition;
                case CloseCondition.Condition:
                    return CloseConditionDto.Condition;
                case CloseCondition.ExceedFrequency:
                    return CloseConditionDto.ExceedFrequency;
                default:
                    // The message joins the type from GetType() with the value's ToString text, so
                    // the log shows which enum failed and with what value.
                    throw new InvalidCastException(
                        "unknown type:" + closeCondition.GetType() + "." +
                                closeCondition.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static CloseCondition FromDto(this CloseConditionDto closeConditionDto)
        {
            switch (closeConditionDto)
            {
                case CloseConditionDto.WindowsClose:
                    return CloseCondition.WindowsClose;
                case CloseConditionDto.InsufficientCondition:
                    return CloseCondition.InsufficientCondition;
                case CloseConditionDto.Condition:
                    return CloseCondition.Condition;
                case CloseConditionDto.ExceedFrequency:
                    return CloseCondition.ExceedFrequency;
                default:
                    throw new InvalidCastException(
                        "unknown type:" + closeConditionDto.GetType() + "." + closeConditionDto);
            }
        }
    }
}
