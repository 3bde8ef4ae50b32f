/*
 * Builds the choices for a macro picker from a MacroInfo list, leaving out the current macro,
 * which comes as the second bound value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Macro.Converter
{
    public class AvailableMacrosConverter : ValueConverter<AvailableMacrosConverter>
    {
        #region Overrides of LambdaConverter

        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var macrolist = values[0] as IEnumerable<MacroInfo>;
            var currentMacro = values[1] as MacroInfo;
            // If either value is missing, the result is UnsetValue, not the unfiltered list.
            if (macrolist == null || currentMacro == null) return DependencyProperty.UnsetValue;
            // The filter compares with != and runs lazily when enumerated.
            return macrolist.Where(x => x != currentMacro);
        }

        #endregion
    }
}
