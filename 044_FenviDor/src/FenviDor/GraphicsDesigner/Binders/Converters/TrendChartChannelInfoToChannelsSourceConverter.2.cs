/*
 * Makes the trend chart channel converter usable in a WPF MultiBinding through
 * IMultiValueConverter, turning trend chart channel information into a channels source.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.Components.Parts.TrendChartPart;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public partial class TrendChartChannelInfoToChannelsSourceConverter : IMultiValueConverter
    {
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
