/*
 * A Thumb whose only change is to look up a default style keyed by its own type rather than by
 * Thumb's.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace FenviDor.GraphicsDesigner.Controls
{
    public class FixedPointThumb : Thumb
    {
        static FixedPointThumb()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FixedPointThumb), new FrameworkPropertyMetadata(typeof(FixedPointThumb)));
        }
    }
}
