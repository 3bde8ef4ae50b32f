using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Components.Parts.PipelinePart;

namespace FenviDor.GraphicsDesigner.Presentation.Converters.Pipeline
{
    /// <summary>
    /// Sizes the tiling viewport of an animated pipeline texture so it spans the pipe plus one
    /// image length.
    /// </summary>
    class ViewportConverter : ValueConverter<ViewportConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Values are expected in the order height, width, image length and direction.
            if (values.Length != 4)
                return Binding.DoNothing;
            if (values.Any(t => t == DependencyProperty.UnsetValue))
                return Binding.DoNothing;
            var height = (double)values[0];
            var width = (double)values[1];
            var image = (double)values[2];
            var direction = (PipelineDirectionType)values[3];
            switch (direction)
            {
                case PipelineDirectionType.Right:
                case PipelineDirectionType.Left:
                case PipelineDirectionType.LeftRight:
                case PipelineDirectionType.RightLeft:
                case PipelineDirectionType.Down:
                    // Every direction except Up lays the length along X. For example, height 100,
                    // image 20 and width 10 give a 120 by 10 rectangle.
                    return new Rect(0, 0, height + image, width);
                case PipelineDirectionType.Up:
                    // Up adds the image length along Y instead.
                    return new Rect(0, 0, width, height + image);
                default:
                    // An undefined enum value throws instead of producing a viewport.
                    throw new InvalidEnumArgumentException("direction", (int)direction, typeof(PipelineDirectionType));
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
