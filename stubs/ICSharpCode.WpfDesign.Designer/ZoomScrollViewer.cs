// Stand-in for the IDE host's WPF designer (ICSharpCode.WpfDesign.Designer): the scroll viewer that zooms the
// design surface.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ICSharpCode.WpfDesign.Designer
{
    /// <summary>A scroll viewer whose content is scaled by CurrentZoom, kept between MinimumZoom and MaximumZoom.</summary>
    public class ZoomScrollViewer : ScrollViewer
    {
        public static readonly DependencyProperty CurrentZoomProperty =
            DependencyProperty.Register("CurrentZoom", typeof(double), typeof(ZoomScrollViewer),
                new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCurrentZoomChanged, CoerceZoom));

        public ZoomScrollViewer()
        {
            MinimumZoom = 0.1;
            MaximumZoom = 10;
            ZoomStep = 0.1;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }

        public double CurrentZoom
        {
            get { return (double)GetValue(CurrentZoomProperty); }
            set { SetValue(CurrentZoomProperty, value); }
        }

        public double MinimumZoom { get; set; }
        public double MaximumZoom { get; set; }

        /// <summary>Whether the mouse wheel zooms by ZoomStep (else by a factor).</summary>
        public bool ZoomByStep { get; set; }
        public double ZoomStep { get; set; }

        /// <summary>Whether zoom buttons are shown; the stand-in shows none and keeps the setting.</summary>
        public bool AlwaysShowZoomButtons { get; set; }

        static object CoerceZoom(DependencyObject d, object value)
        {
            var z = (ZoomScrollViewer)d;
            return Math.Max(z.MinimumZoom, Math.Min(z.MaximumZoom, (double)value));
        }

        static void OnCurrentZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ZoomScrollViewer)d).ApplyZoom();
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            ApplyZoom();
        }

        void ApplyZoom()
        {
            var content = Content as FrameworkElement;
            if (content != null) content.LayoutTransform = new ScaleTransform(CurrentZoom, CurrentZoom);
        }

        /// <summary>Ctrl and the mouse wheel zoom.</summary>
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
            {
                base.OnPreviewMouseWheel(e);
                return;
            }
            double sign = Math.Sign(e.Delta);
            CurrentZoom = ZoomByStep ? CurrentZoom + sign * ZoomStep : CurrentZoom * (sign > 0 ? 1.1 : 1 / 1.1);
            e.Handled = true;
        }
    }
}
