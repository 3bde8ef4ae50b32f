/*
 * Records the sizes that WPF layout hands to this content control, so bindings and triggers can
 * read them. MeasureOverride stores the available size it is offered, and ArrangeOverride stores
 * both the bounds it is offered and the size the base arrange returns. Each pass writes its values
 * before or after delegating to ContentControl, so layout of the content itself is unchanged.
 * Measure normally runs before arrange, so the Available values are usually set before the
 * ArrangeBound and Arranged values.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torvoto.Obdetor.Commons.Windows.Controls
{
    public class MeasureContainer : ContentControl
    {
        /// <summary>
        /// Every size property reads 0.0, or an empty 0x0 Size, until the first layout pass writes
        /// it; the width and height doubles mirror the matching Size values so a binding can target
        /// one number.
        /// </summary>
        public static readonly DependencyProperty AvailableWidthProperty = 
            DependencyProperty.Register("AvailableWidth", typeof(double), typeof(MeasureContainer),
            new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty AvailableHeightProperty = 
            DependencyProperty.Register("AvailableHeight", typeof(double), typeof(MeasureContainer),
            new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty ArrangeBoundWidthProperty =
        DependencyProperty.Register("ArrangeBoundWidth", typeof(double), typeof(MeasureContainer),
        new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty ArrangeBoundHeightProperty =
            DependencyProperty.Register("ArrangeBoundHeight", typeof(double), typeof(MeasureContainer),
            new UIPropertyMetadata(0.0));

        /// <summary>
        /// Same values as ArrangeBoundWidth and ArrangeBoundHeight, kept together as one Size.
        /// </summary>
        public static readonly DependencyProperty ArrangeBoundProperty =
            DependencyProperty.Register("ArrangeBound", typeof(Size), typeof(MeasureContainer),
            new UIPropertyMetadata(new Size()));

        /// <summary>
        /// Unlike ArrangeBoundWidth, which is the space offered, this holds the width the base
        /// arrange actually returned.
        /// </summary>
        public static readonly DependencyProperty ArrangedWidthProperty =
        DependencyProperty.Register("ArrangedWidth", typeof(double), typeof(MeasureContainer),
        new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty ArrangedHeightProperty =
            DependencyProperty.Register("ArrangedHeight", typeof(double), typeof(MeasureContainer),
            new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty AvailableSizeProperty =
            DependencyProperty.Register("AvailableSize", typeof(Size), typeof(MeasureContainer),
            new UIPropertyMetadata(new Size()));

        public double AvailableWidth {
            get { return (double)GetValue(AvailableWidthProperty); }
            set { SetValue(AvailableWidthProperty, value); }
        }

        public double AvailableHeight
        {
            get { return (double)GetValue(AvailableHeightProperty); }
            set { SetValue(AvailableHeightProperty, value); }
        }

        public double ArrangeBoundWidth
        {
            get { return (double)GetValue(ArrangeBoundWidthProperty); }
            set { SetValue(ArrangeBoundWidthProperty, value); }
        }

        public double ArrangeBoundHeight
        {
            get { return (double)GetValue(ArrangeBoundHeightProperty); }
            set { SetValue(ArrangeBoundHeightProperty, value); }
        }

        public Size ArrangeBound
        {
            get { return (Size)GetValue(ArrangeBoundProperty); }
            set { SetValue(ArrangeBoundProperty, value); }
        }

        public double ArrangedWidth
        {
            get { return (double)GetValue(ArrangedWidthProperty); }
            set { SetValue(ArrangedWidthProperty, value); }
        }

        public double ArrangedHeight
        {
            get { return (double)GetValue(ArrangedHeightProperty); }
            set { SetValue(ArrangedHeightProperty, value); }
        }

        public Size AvailableSize {
            get { return (Size)GetValue(AvailableSizeProperty); }
            set { SetValue(AvailableSizeProperty, value); }
        }

        /// <summary>
        /// WPF passes double.PositiveInfinity for a direction the parent leaves unconstrained, and
        /// that infinity is stored here unchanged.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            // SetCurrentValue changes the effective value without replacing a binding or local
            // value on the property, so bindings declared on these properties stay attached.
            this.SetCurrentValue(AvailableWidthProperty, availableSize.Width);
            this.SetCurrentValue(AvailableHeightProperty, availableSize.Height);
            this.SetCurrentValue(AvailableSizeProperty, availableSize);
            // The desired size comes entirely from the base measure of the content; this control
            // adds nothing to it.
            return base.MeasureOverride(availableSize);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            this.SetCurrentValue(ArrangeBoundWidthProperty, arrangeBounds.Width);
            this.SetCurrentValue(ArrangeBoundHeightProperty, arrangeBounds.Height);
            this.SetCurrentValue(ArrangeBoundProperty, arrangeBounds);
            // The returned size is stored afterwards and also returned unchanged, so ArrangedWidth
            // and ArrangedHeight always match what this control reports to its parent.
            Size s = base.ArrangeOverride(arrangeBounds);
            this.SetCurrentValue(ArrangedWidthProperty, s.Width);
            this.SetCurrentValue(ArrangedHeightProperty, s.Height);
            return s;
        }
    }
}
