/*
 * Multi-value converter that turns a label, a bool state and a trigger type into the text "label
 * ON" or "label OFF".
 */
using System;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Hmi.Components.Parts.Indicator.Converters
{
    public class BitConditionConverter : ValueConverter<BitConditionConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unset inputs are tolerated: a missing state counts as false and a missing trigger
            // type counts as 0.
            var labelText = values[0] as string;
            var state = values[1] != System.Windows.DependencyProperty.UnsetValue && (bool)values[1];
            var triggerType = values[2] == System.Windows.DependencyProperty.UnsetValue ? 0 : (int)values[2];

            // Trigger type 0 maps true to ON. Any other trigger type inverts the result, so state
            // true with trigger 1 gives "label OFF".
            if (triggerType == 0)
            {
                return !state ? labelText + " OFF" : labelText + " ON";
            }

            return !state ? labelText + " ON" : labelText + " OFF";
        }

        /// <summary>
        /// Returns itself so the converter can be used directly as a markup extension.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
