using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Torvoto.Obdetor.Commons.Windows.Interop
{
    /// <summary>
    /// The screen a window is on, with its bounds in device-independent units.
    /// </summary>
    public class WpfScreen
    {
        private readonly System.Windows.Forms.Screen _screen;
        private readonly double _scaleX;
        private readonly double _scaleY;

        private WpfScreen(System.Windows.Forms.Screen screen, Visual visual)
        {
            _screen = screen;
            var source = PresentationSource.FromVisual(visual);
            _scaleX = source == null || source.CompositionTarget == null ? 1.0 : source.CompositionTarget.TransformFromDevice.M11;
            _scaleY = source == null || source.CompositionTarget == null ? 1.0 : source.CompositionTarget.TransformFromDevice.M22;
        }

        /// <summary>The screen that holds the largest part of <paramref name="window"/>.</summary>
        public static WpfScreen From(Window window)
        {
            var handle = new WindowInteropHelper(window).Handle;
            return new WpfScreen(System.Windows.Forms.Screen.FromHandle(handle), window);
        }

        /// <summary>The whole screen.</summary>
        public Rect DeviceBounds
        {
            get { return ToRect(_screen.Bounds); }
        }

        /// <summary>The screen less the task bar and docked tool windows.</summary>
        public Rect WorkingArea
        {
            get { return ToRect(_screen.WorkingArea); }
        }

        private Rect ToRect(System.Drawing.Rectangle rectangle)
        {
            return new Rect(rectangle.X * _scaleX, rectangle.Y * _scaleY, rectangle.Width * _scaleX, rectangle.Height * _scaleY);
        }
    }
}
