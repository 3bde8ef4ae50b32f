using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Hmi;

namespace FenviDor.HMI.Controls.Converters
{
    /// <summary>
    /// Used by 058's alarm CSV import, which clamps a constant to its data type's range: the parameter
    /// "Max" or "Min" picks the bound, taken from NumericState's table; null where the type has no entry
    /// (no bound on that side).
    /// </summary>
    public class DataTypeToMinMaxConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DataType) || !NumericState.States.TryGetValue((DataType)value, out var state))
            {
                return null;
            }
            switch (parameter as string)
            {
                case "Max":
                    return state.Maximum;
                case "Min":
                    return state.Minimum;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
