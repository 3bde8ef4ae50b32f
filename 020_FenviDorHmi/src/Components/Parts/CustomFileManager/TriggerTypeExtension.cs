/*
 * Maps the file manager's trigger type (OnOff, OffOn, TwoWay) to its DTO enum and back by name. An
 * unmatched value raises InvalidEnumArgumentException, an ArgumentException that carries the
 * argument name "type", the value as an int and the enum type. The other converters in this
 * document raise InvalidCastException instead.
 */
using System.ComponentModel;

namespace FenviDor.Hmi.Components.Parts.CustomFileManager
{
    /// <summary>
    /// 触发类型
    /// </summary>
    public static class TriggerTypeExtension
    {
        /// <summary>
        /// 触发类型ToDto
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.CustomFileManager.TriggerTypeDto ToDto(this TriggerType type)
        {
            // Each of the three members returns its DTO namesake, so ToDto followed by FromDto
            // gives back the input.
            switch (type)
            {
                case TriggerType.OnOff:
                    return FenviDor.Components.Parts.CustomFileManager.TriggerTypeDto.OnOff;
                case TriggerType.OffOn:
                    return FenviDor.Components.Parts.CustomFileManager.TriggerTypeDto.OffOn;
                case TriggerType.TwoWay:
                    return FenviDor.Components.Parts.CustomFileManager.TriggerTypeDto.TwoWay;
            }

            // For an undefined value such as (TriggerType)5, the exception reports 5 and
            // typeof(TriggerType). A caller that catches only InvalidCastException will not catch
            // it.
            throw new InvalidEnumArgumentException("type", (int)type, typeof(TriggerType));
        }

        /// <summary>
        /// 触发类型FromDto
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static TriggerType FromDto(this FenviDor.Components.Parts.CustomFileManager.TriggerTypeDto type)
        {
            // Reverse mapping; it needs the same three cases as ToDto.
            switch (type)
            {
                case FenviDor.Components.Parts.CustomFileManager.TriggerTypeDto.OnOff:
                    return TriggerType.OnOff;
                case FenviDor.Components.Parts.CustomFileManager.TriggerTypeDto.OffOn:
                    return TriggerType.OffOn;
                case FenviDor.Components.Parts.CustomFileManager.TriggerTypeDto.TwoWay:
                    return TriggerType.TwoWay;
            }
            // Here the reported enum type is the DTO type, so the message names the side the bad
            // value came from.
            throw new InvalidEnumArgumentException("type", (int)type, typeof(FenviDor.Components.Parts.CustomFileManager.TriggerTypeDto));
        }
    }
}
