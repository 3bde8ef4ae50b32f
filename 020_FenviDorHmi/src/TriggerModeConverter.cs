/*
 * Type converter that renders a timer trigger mode as a short arrow label for display.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using FenviDor.Hmi.Components.Parts.TimerPart;

namespace FenviDor.Hmi
{
    public class TriggerModeConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The value is cast directly, so anything that is not a TriggerMode throws
            // InvalidCastException, and destinationType is not consulted.
            var mode = (TriggerMode)value;
            switch (mode)
            {
                case TriggerMode.OffToOn:
                    {
                        return "OFF->ON";
                    }
                case TriggerMode.OnToOff:
                    {
                        return "ON->OFF";
                    }
                // Every mode other than OffToOn and OnToOff, including OnOff, is shown as the
                // two-way label.
                default:
                    {
                        return "ON<->OFF";
                    }
            }
        }
    }
}
