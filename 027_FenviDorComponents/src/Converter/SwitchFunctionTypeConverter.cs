/*
 * Produces localized display text for a SwitchPart.SwitchFunctionType in a one-way binding. Each
 * function type is mapped to a "${res:...}" resource key, which StringParser.Parse expands.
 * Several types share one key, so they show the same label. Conversion back to the enum is not
 * implemented.
 */
using System;
using System.Windows.Data;
using ICSharpCode.Core;
using FenviDor.Hmi.Components.Parts;
using SwitchPart = FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Components.Converter
{
    public class SwitchFunctionTypeConverter:IValueConverter
    {
        #region IValueConverter成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Types without a case fall through and show an empty string.
            string returnStr=string.Empty;
            // The value must be a boxed SwitchFunctionType for this cast to succeed.
            switch ((SwitchPart.SwitchFunctionType)value)
            {
            	case SwitchPart.SwitchFunctionType.Bit:
            		returnStr = StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Bit}");
                    break;
                case SwitchPart.SwitchFunctionType.Word:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Word}");
                    break;
                case SwitchPart.SwitchFunctionType.Window:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Window}");
                    break;
                // Macro, Page, Buzzer and ControlScript all resolve the same FKeyFunction key from
                // the property view's resources. These four therefore display an identical label,
                // unlike Bit, Word, Window and DataTransfer, which each have their own key.
                case SwitchPart.SwitchFunctionType.Macro:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchPropertyView.FKeyFunction}");
                    break;
                case SwitchPart.SwitchFunctionType.DataTransfer:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.DataTransfer}");
                    break;
                case SwitchPart.SwitchFunctionType.Page:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchPropertyView.FKeyFunction}");
                    break;
                case SwitchPart.SwitchFunctionType.Buzzer:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchPropertyView.FKeyFunction}");
                    break;
                case SwitchPart.SwitchFunctionType.ControlScript:
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchPropertyView.FKeyFunction}");
                    break;       
                case SwitchPart.SwitchFunctionType.Formula:
                    // Formula uses the key ending in FormulaTransfer, not one named after the enum
                    // member.
                    returnStr = StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.FormulaTransfer}");
                    break;
                // Any other function type leaves returnStr as the empty string.
                default:
                    break;
            }
            return returnStr;
        }

        /// <summary>
        /// Throws on any attempt to write back, so only one-way bindings can use this converter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
