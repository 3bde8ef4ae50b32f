/*
 * Maps the timer trigger mode between the editor enum and its DTO in both directions. There is one
 * case per member, and OffToOn, OnToOff and OnOff keep the same names on both sides.
 */
using FenviDor.Models.HMI;
using FenviDor.Hmi.Components.Parts.TimerPart;

namespace FenviDor.Hmi
{
    public static class TriggerModeExtension
    {
        public static TriggerModeDto ToDto(this TriggerMode triggerMode)
        {
            switch (triggerMode)
            {
                case TriggerMode.OffToOn:
                    {
                        return TriggerModeDto.OffToOn;
                    }

                case TriggerMode.OnToOff:
                    {
                        return TriggerModeDto.OnToOff;
                    }

                // Unlike TriggerModeConverter, which shows any other value with the two-way label,
                // OnOff is listed explicitly here and anything else throws.
                case TriggerMode.OnOff:
                    {
                        return TriggerModeDto.OnOff;
                    }

                // The message joins the enum type name and the value; a TriggerMode cast from an
                // undefined integer gives its full type name, a dot and that number.
                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + triggerMode.GetType() + "." + triggerMode);
                    }
            }
        }

        /// <summary>
        /// Round trip with ToDto: each of the three DTO members maps back to the model member of
        /// the same name.
        /// </summary>
        public static TriggerMode FromDto(this TriggerModeDto triggerModeDto)
        {
            switch (triggerModeDto)
            {
                case TriggerModeDto.OffToOn:
                    {
                        return TriggerMode.OffToOn;
                    }

                case TriggerModeDto.OnToOff:
                    {
                        return TriggerMode.OnToOff;
                    }

                case TriggerModeDto.OnOff:
                    {
                        return TriggerMode.OnOff;
                    }

                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + triggerModeDto.GetType() + "." + triggerModeDto);
                    }
            }
        }
    }
}
