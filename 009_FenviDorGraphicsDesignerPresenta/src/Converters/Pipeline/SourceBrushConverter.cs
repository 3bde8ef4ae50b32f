/*
 * Adds two bound double values in a multi-binding. If there are not exactly two values, or if
 * either is still unset, it returns Binding.DoNothing and the target keeps its current value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.GraphicsDesigner.Presentation.Converters.Pipeline
{
    class SourceBrushConverter : ValueConverter<SourceBrushConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2)
                return Binding.DoNothing;

            if (values.Any(t => t == DependencyProperty.UnsetValue))
                return Binding.DoNothing;

            // Both values are cast straight to double, so a boxed int from the source throws
            // InvalidCastException. For example, 5.0 and 12.5 give 17.5.
            var offset = (double)values[0];
            var result = (double)values[1];
            return offset + result;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
