/*
 * Gives derived WPF validation rules a settable ErrorMessage to report.
 */
using System.Windows.Controls;

namespace Torvoto.Obdetor.Commons.Windows.Validation
{
    public abstract class ValidationRuleBase : ValidationRule
    {
        public string ErrorMessage { get; set; }
    }
}
