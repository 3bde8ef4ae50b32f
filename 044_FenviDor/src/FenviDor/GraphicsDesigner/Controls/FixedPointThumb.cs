/*
 * Thumb with no behaviour of its own; its static constructor only points the default style key at
 * this type so a theme style can target it.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace FenviDor.GraphicsDesigner.Controls
{
    /// <summary>
    /// Fixed point.
    /// </summary>
    public class FixedPointThumb : Thumb
    {
        static FixedPointThumb()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FixedPointThumb), new FrameworkPropertyMetadata(typeof(FixedPointThumb)));
        }
    }
}
