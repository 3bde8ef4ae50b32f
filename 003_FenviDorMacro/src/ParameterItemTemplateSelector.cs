/*
 * Chooses the DataTemplate for an argument row by looking up a resource from the container
 * element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi;

namespace FenviDor.Macro{
    public class ParameterItemTemplateSelector : DataTemplateSelector
    {

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var param = (ArgumentItemVM) item;
            // Return arguments always get ReturnValueTemplate; the others use their ValueStyle
            // name plus "ValueTemplate", so a style X needs a resource named XValueTemplate in
            // scope.
            if (param.Argument.Type == ArgumentType.@return) return (DataTemplate) ((FrameworkElement) container).FindResource("ReturnValueTemplate");
            return (DataTemplate) ((FrameworkElement) container).FindResource(Enum.GetName(typeof (ValueStyle), param.Argument.ValueStyle) + "ValueTemplate");
        }
    }
}
