/*
 * Fails validation with ErrorMessage when the value is null or an empty string; any other value
 * passes.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Torvoto.Obdetor.Commons.Windows.Validation
{
    public class RequiredValidationRule : ValidationRuleBase
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var result = new ValidationResult(true, null);

            // Whitespace-only strings and non-null values of other types pass.
            if (value == null || (value is string && string.IsNullOrEmpty((string)value)))
            {
                result = new ValidationResult(false, ErrorMessage);
            }

            return result;
        }
    }
}
