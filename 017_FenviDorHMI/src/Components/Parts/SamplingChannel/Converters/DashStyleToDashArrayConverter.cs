/*
 * Turns a dash style value into the DoubleCollection that a WPF stroke dash array binding expects.
 * Each entry is a length in multiples of the stroke thickness, alternating between drawn and gap
 * segments.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel.Converters
{
    /// <summary>
    /// 虚线样式转换为虚线值转换器
    /// </summary>
    public class DashStyleToDashArrayConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var doubleCollection = new DoubleCollection();
            // A null source gives an empty collection, so the binding gets a dash array with no
            // entries.
            if (value == null) return doubleCollection;
            GraphicsDesigner.Presentation.Media.DashStyleType dashstyle;
            try
            {
                dashstyle = (GraphicsDesigner.Presentation.Media.DashStyleType)value;
            }
            catch
            {
                // If the value is not a DashStyleType, the result is null instead of an empty
                // collection.
                return null;
            }
            switch (dashstyle)
            {
                case GraphicsDesigner.Presentation.Media.DashStyleType.Solid:
                    // Solid is one unit drawn and zero gap, so the stroke never breaks.
                    doubleCollection.Add(1);
                    doubleCollection.Add(0);
                    break;
                case GraphicsDesigner.Presentation.Media.DashStyleType.Dash:
                    // Dash draws 12 units and leaves a 4 unit gap. The later patterns add pairs of
                    // 4 on and 4 off, once for each dot.
                    doubleCollection.Add(12);
                    doubleCollection.Add(4);
                    break;
                case GraphicsDesigner.Presentation.Media.DashStyleType.Dot:
                    doubleCollection.Add(4);
                    doubleCollection.Add(4);
                    break;
                case GraphicsDesigner.Presentation.Media.DashStyleType.DashDot:
                    doubleCollection.Add(12);
                    doubleCollection.Add(4);
                    doubleCollection.Add(4);
                    doubleCollection.Add(4);
                    break;
                case GraphicsDesigner.Presentation.Media.DashStyleType.DashDotDot:
                    doubleCollection.Add(12);
                    doubleCollection.Add(4);
                    doubleCollection.Add(4);
                    doubleCollection.Add(4);
                    doubleCollection.Add(4);
                    doubleCollection.Add(4);
                    break;
                // An enum value with no case falls through to the empty collection.
                default:
                    break;
            }
            return doubleCollection;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
