/*
 * Maps a data-block direction setting to the chart direction that the designer's shapes use, for a
 * WPF binding. Each of the four directions maps to the chart direction of the same name, and any
 * other value throws.
 */
using System;
using System.Globalization;

using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using StudioComponents = FenviDor.Hmi.Components;
using StudioHmi = FenviDor.Hmi;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class DataBlockDirectionToChartDirectionConverter : IValueConverter
    {
        #region IValueConverter

        public object Convert(
            object value,
            Type targetType, 
            object parameter,
            CultureInfo culture)
        {
            ChartDirection direction;
            // The unboxing cast expects the bound source to be a DataBlockDirectionType, so a null
            // or differently typed value throws before the switch runs.
            DataBlockDirectionType type = (DataBlockDirectionType)value;
            switch (type)
            {
                case DataBlockDirectionType.BottomToTop:
                    direction = ChartDirection.BottomToTop;
                    break;
                case DataBlockDirectionType.TopToBottom:
                    direction = ChartDirection.TopToBottom;
                    break;
                case DataBlockDirectionType.RightToLeft:
                    direction = ChartDirection.RightToLeft;
                    break;
                case DataBlockDirectionType.LeftToRight:
                    direction = ChartDirection.LeftToRight;
                    break;
                // An enum value with no named member, such as one cast from an integer, lands here
                // and throws ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException("value");
            }

            return direction;
        }

        /// <summary>
        /// Bindings that use this converter must be one-way, because any write-back throws.
        /// </summary>
        public object ConvertBack(
            object value, 
            Type targetType, 
            object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
