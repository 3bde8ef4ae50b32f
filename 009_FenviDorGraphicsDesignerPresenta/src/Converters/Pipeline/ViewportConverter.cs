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
    /// Sizes the tiling viewport of an animated pipeline texture so it spans the gap plus one
    /// image length along the flow (Pipeline's BlockBrush: one flow block and the spacing after it).
    /// </summary>
    class ViewportConverter : ValueConverter<ViewportConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Values are expected in the order gap, width across the flow, image length and flow direction.
            if (values.Length != 4)
                return Binding.DoNothing;
            if (values.Any(t => t == DependencyProperty.UnsetValue))
                return Binding.DoNothing;
            var height = (double)values[0];
            var width = (double)values[1];
            var image = (double)values[2];
            var direction = (FlowBlockDirectionType)values[3];
            switch (direction)
            {
                case FlowBlockDirectionType.Right:
                case FlowBlockDirectionType.Left:
                    // Left and right lay the length along X. For example, gap 100,
                    // image 20 and width 10 give a 120 by 10 rectangle.
                    return new Rect(0, 0, height + image, width);
                case FlowBlockDirectionType.Down:
                case FlowBlockDirectionType.Up:
                    // Up and down add the image length along Y instead.
                    return new Rect(0, 0, width, height + image);
                default:
                    // An undefined enum value throws instead of producing a viewport.
                    throw new InvalidEnumArgumentException("direction", (int)direction, typeof(FlowBlockDirectionType));
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
