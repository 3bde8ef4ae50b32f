/*
 * Chooses the constant-entry template for an ArgumentItemVM by substring tests on its DataType. If
 * any integer type name appears inside it, the result is IntegerConstTemplate; otherwise "bool"
 * gives BoolConstTemplate, and anything else gives DoubleConstTemplate. For example, "unsigned
 * long" contains "long" and so gets the integer template.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Macro
{
    public class InputHelperConstValueControlTemplateSelector:DataTemplateSelector
    {
        private static readonly string[] integerTypes = new[] { "short", "ushort", "unsigned short", "int", "unsigned int", "long", "unsigned long", "uint", "ulong" };

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var ai = item as ArgumentItemVM;
            var templateName = "DoubleConstTemplate";

            if (integerTypes.Any(ai.Argument.DataType.Contains))
            {
                templateName = "IntegerConstTemplate";
            }
            else if(ai.Argument.DataType.Contains("bool"))
            {
                templateName = "BoolConstTemplate";
            }
            // FindResource searches up from the container and throws when the key is not found.
            return (container as FrameworkElement).FindResource(templateName) as DataTemplate;
        }
    }
}
