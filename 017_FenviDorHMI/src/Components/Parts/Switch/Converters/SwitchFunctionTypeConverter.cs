/*
 * Turns a switch function type into its localized caption for display. The Keyboard, SystemKey,
 * UserKey and LanguageKey types all show the same function key caption. Conversion runs one way
 * only.
 */
namespace FenviDor.Hmi.Components.Parts.Switch.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using FenviDor.Hmi.Components.Parts.SwitchPart;
    using FenviDor.Services.Fs;

    public class SwitchFunctionTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts empty so that an enum value with no case below returns an empty caption.
            string content = string.Empty;

            // The cast needs a boxed SwitchFunctionType. Unlike the word and multi converters,
            // this one has no UnsetValue check, so a null or unset input makes the cast throw
            // instead of giving an empty caption.
            switch ((SwitchFunctionType)value)
            {
                case SwitchFunctionType.Bit:
                    content = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Bit}");
                    break;
                case SwitchFunctionType.Word:
                    content = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Word}");
                    break;
                case SwitchFunctionType.Window:
                    content = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Window}");
                    break;
                // Keyboard uses the function key caption from the switch property view resources,
                // not a converter-specific key.
                case SwitchFunctionType.Keyboard:
                    content = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchPropertyView.FKeyFunction}");
                    break;
                case SwitchFunctionType.DataTransfer:
                    content =ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.DataTransfer}"); 
                    break;
                case SwitchFunctionType.FormulaTransfer:
                    content = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.FormulaTransfer}");
                    break;
                // SystemKey, UserKey and LanguageKey reuse that same function key caption, so in
                // the UI these three types look the same as Keyboard.
                case SwitchFunctionType.SystemKey:
                    content = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchPropertyView.FKeyFunction}");
                    break;
                case SwitchFunctionType.UserKey:
                    content = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchPropertyView.FKeyFunction}");
                    break;
                case SwitchFunctionType.LanguageKey:
                    content = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchPropertyView.FKeyFunction}");
                    break;
                // Unlisted function types fall through with the empty caption.
                default:
                    break;
            }
            return content;
        }

        /// <summary>
        /// Captions are never parsed back into function types.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
