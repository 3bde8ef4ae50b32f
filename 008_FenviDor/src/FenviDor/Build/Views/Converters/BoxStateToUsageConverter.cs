/*
 * Maps a BoxState to a bool that is true only for Download and false for every other state.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.FBox;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Build.Views.Converters
{
    public class BoxStateToUsageConverter : ValueConverter<BoxStateToUsageConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast needs a boxed BoxState; a null value throws instead of returning false.
            return (BoxState)value == BoxState.Download;
        }
    }
}
