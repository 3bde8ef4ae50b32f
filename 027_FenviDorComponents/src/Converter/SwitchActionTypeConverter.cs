/*
 * Turns a SwitchPart.SwitchActionType into display text for a one-way binding. Each known action
 * maps to a "${res:...}" key, which StringParser.Parse expands into the localized string for the
 * current resources. The result is returned as the converted value. There is no reverse
 * conversion.
 */
using System;
using System.Windows.Data;
using ICSharpCode.Core;
using FenviDor.Hmi.Components.Parts;
using SwitchPart = FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Components.Converter
{
    public class SwitchActionTypeConverter:IValueConverter
    {
        #region IValueConverter成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Starts empty so that any action without a case below displays as an empty string.
            string returnStr=string.Empty;
            // The bound value must be a boxed SwitchActionType. Each case picks the resource key
            // whose last segment matches the action name.
            switch ((SwitchPart.SwitchActionType)value)
            {
                case SwitchPart.SwitchActionType.KeyDown:
                    // StringParser.Parse replaces the ${res:key} tag with the resource text
                    // registered under that key.
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchActionType.KeyDown}");
                    break;
                case SwitchPart.SwitchActionType.KeyUp:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchActionType.KeyUp}");
                    break;
                case SwitchPart.SwitchActionType.DoubleClick:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchActionType.DoubleClick}");
                    break;
                case SwitchPart.SwitchActionType.SlideUp:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchActionType.SlideUp}");
                    break;
                case SwitchPart.SwitchActionType.SlideDown:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchActionType.SlideDown}");
                    break;
                case SwitchPart.SwitchActionType.SlideLeft:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchActionType.SlideLeft}");
                    break;
                case SwitchPart.SwitchActionType.SlideRight:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchActionType.SlideRight}");
                    break;
                case SwitchPart.SwitchActionType.SlideClockwise:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchActionType.SlideClockwise}");
                    break;
                case SwitchPart.SwitchActionType.SlideAnticlockwise:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchActionType.SlideAnticlockwise}");
                    break;
                // Unlisted action values leave returnStr empty, so nothing is shown rather than a
                // failure.
                default:
                    break;
            }
            return returnStr;
        }

        /// <summary>
        /// Conversion back is not supported. Bindings using this converter must not push values to
        /// the source, or this throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
