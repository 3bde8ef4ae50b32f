// Stand-in for the IDE host's WPF designer (ICSharpCode.WpfDesign.Designer.Controls): the thumbs, handles and
// size displays of the adorners, and the drag listener that follows a thumb.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ICSharpCode.WpfDesign.Adorners;

namespace ICSharpCode.WpfDesign.Designer.Controls
{
    /// <summary>A resize thumb at one corner or side of the adorned element.</summary>
    public class ResizeThumb : Thumb
    {
        public static readonly DependencyProperty IsPrimarySelectionProperty =
            DependencyProperty.Register("IsPrimarySelection", typeof(bool), typeof(ResizeThumb));

        public PlacementAlignment Alignment { get; set; }

        /// <summary>Whether the adorned element is the primary selection (its thumbs look different then).</summary>
        public bool IsPrimarySelection
        {
            get { return (bool)GetValue(IsPrimarySelectionProperty); }
            set { SetValue(IsPrimarySelectionProperty, value); }
        }
    }

    /// <summary>Shows the width of the adorned element.</summary>
    public class WidthDisplay : Control { }

    /// <summary>Shows the height of the adorned element.</summary>
    public class HeightDisplay : Control { }

    /// <summary>Which side of the adorned element a handle stands on.</summary>
    public enum HandleOrientation { Left, Top, Right, Bottom }

    /// <summary>A handle from the adorned element to a side of its container, shown where it is long enough.</summary>
    public class MarginHandle : Control
    {
        public MarginHandle(DesignItem adornedControlItem, AdornerPanel adornerPanel, HandleOrientation orientation)
        {
            AdornedItem = adornedControlItem;
            Orientation = orientation;
            adornerPanel.Children.Add(this);
        }

        protected DesignItem AdornedItem { get; private set; }
        protected HandleOrientation Orientation { get; private set; }
        public bool ShouldBeVisible { get; set; }

        /// <summary>The distance from the element to the container's side.</summary>
        public virtual double HandleLength
        {
            get
            {
                var e = AdornedItem.View as FrameworkElement;
                if (e == null) return 0;
                var m = e.Margin;
                return Orientation == HandleOrientation.Left ? m.Left : Orientation == HandleOrientation.Top ? m.Top
                    : Orientation == HandleOrientation.Right ? m.Right : m.Bottom;
            }
        }

        /// <summary>Hides the handle where it is too short to be seen.</summary>
        public void DecideVisiblity(double handleLength)
        {
            Visibility = ShouldBeVisible && handleLength > 0 ? Visibility.Visible : Visibility.Hidden;
        }
    }

    /// <summary>A handle from an element on a canvas to the canvas side.</summary>
    public class CanvasPositionHandle : MarginHandle
    {
        public CanvasPositionHandle(DesignItem adornedControlItem, AdornerPanel adornerPanel, HandleOrientation orientation)
            : base(adornedControlItem, adornerPanel, orientation) { }

        public override double HandleLength
        {
            get
            {
                var e = AdornedItem.View as FrameworkElement;
                if (e == null) return 0;
                var canvas = e.Parent as FrameworkElement;
                double left = Canvas.GetLeft(e), top = Canvas.GetTop(e);
                if (double.IsNaN(left)) left = 0;
                if (double.IsNaN(top)) top = 0;
                switch (Orientation)
                {
                    case HandleOrientation.Left: return left;
                    case HandleOrientation.Top: return top;
                    case HandleOrientation.Right: return canvas == null ? 0 : canvas.ActualWidth - left - e.ActualWidth;
                    default: return canvas == null ? 0 : canvas.ActualHeight - top - e.ActualHeight;
                }
            }
        }
    }

    public delegate void DragHandler(DragListener drag);

    /// <summary>Follows a drag of the mouse on an element: Started, Changed with the offset so far, Completed.</summary>
    public class DragListener
    {
        Point startPoint;
        bool isDown;

        public DragListener(IInputElement target)
        {
            Target = target;
            target.PreviewMouseLeftButtonDown += (s, e) => Start(e.GetPosition(null));
            target.PreviewMouseMove += (s, e) =>
            {
                if (!isDown) return;
                Delta = e.GetPosition(null) - startPoint;
                if (Changed != null) Changed(this);
            };
            target.PreviewMouseLeftButtonUp += (s, e) => Complete(false);
            target.KeyDown += (s, e) => { if (e.Key == Key.Escape) Complete(true); };
            target.LostMouseCapture += (s, e) => Complete(false);
        }

        public IInputElement Target { get; private set; }
        public Vector Delta { get; private set; }
        public bool IsCanceled { get; private set; }

        public event DragHandler Started;
        public event DragHandler Changed;
        public event DragHandler Completed;

        void Start(Point p)
        {
            startPoint = p;
            Delta = new Vector();
            IsCanceled = false;
            isDown = true;
            Target.CaptureMouse();
            if (Started != null) Started(this);
        }

        void Complete(bool cancel)
        {
            if (!isDown) return;
            isDown = false;
            IsCanceled = cancel;
            Target.ReleaseMouseCapture();
            if (Completed != null) Completed(this);
        }
    }
}
