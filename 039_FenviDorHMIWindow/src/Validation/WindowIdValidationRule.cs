/*
 * Checks a window id typed into the WPF properties panel. Any text that int.TryParse accepts is
 * valid, empty text gets the empty-id error, and any other text gets the illegal-id error.
 */
using System.Globalization;
using System.Windows.Controls;

namespace FenviDor.HMI.Window.Validation
{
    /// <summary>
    /// Represents the validate rule for Window id checking on WPF properties panel.
    /// </summary>
    public class WindowIdValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var result = new ValidationResult(true, null);
            var resultId = 0;
            // Example: "12" passes, "" gets the empty error, and "1a" or a number beyond the int
            // range gets the illegal error.
            if (int.TryParse(value.ToString(), out resultId))
            {
                return result;
            }
            else
            {
                if (value.ToString().Length < 1)
                {
                    return new ValidationResult(false, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Window.WindowIdEmptyError}"));
                }
                else
                {
                    return new ValidationResult(false, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Window.WindowIdIllegalError}"));
                }
            }
        }
    }
}
