/*
 * Draws a scroll bar by having native code paint into a bitmap the size of the element, then
 * drawing that bitmap. OnRender takes a rect at the origin sized ActualWidth by ActualHeight and
 * asks BitmapHelper.GetBitmapSource for a bitmap whose buffer a callback fills. The callback wraps
 * that buffer and the element's ColorBits in a DspBuf, puts the Orientation code in the low four
 * bits of the flag and calls FGLDrawScrollBar. Orientation is registered with AffectsRender, so
 * changing it runs OnRender again.
 */
using System.Windows;
using Torvoto;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public class ScrollBar : FrameworkElementBase
    {
        public ScrollBarOrientation Orientation
        {
            get { return (ScrollBarOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register
            (nameof(Orientation), typeof(ScrollBarOrientation), typeof(ScrollBar), new FrameworkPropertyMetadata(ScrollBarOrientation.Vertical, FrameworkPropertyMetadataOptions.AffectsRender));

        protected override void OnRender(DrawingContext drawingContext)
        {
            var rt = new Rect(0, 0, ActualWidth, ActualHeight);
            var bitmap = BitmapHelper.GetBitmapSource(rt.Width, rt.Height,
                buf =>
                {
                    var dspBuf = new Win32.DspBuf
                    {
                        _rt = Win32.TRect.ConvertFrom(rt),
                        _buf = buf,
                        _colorBits = ColorBits
                    };

                    var arg = new ScrollBarPrm();
                    // Codes are Horizontal 0, Vertical 1, HorizontalAndVertical 2 and Right 3. Any
                    // other value throws ArgumentOutOfRangeException from inside the buffer
                    // callback.
                    switch (Orientation)
                    {
                        case ScrollBarOrientation.Horizontal:
                            arg._flag.SetBits(0, 4, 0);
                            break;
                        case ScrollBarOrientation.Vertical:
                            arg._flag.SetBits(0, 4, 1);
                            break;
                        case ScrollBarOrientation.HorizontalAndVertical:
                            arg._flag.SetBits(0, 4, 2);
                            break;
                        case ScrollBarOrientation.Right:
                            arg._flag.SetBits(0, 4, 3);
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }
                    // The bar's rect is the same as the buffer's rect, so the bar fills the whole
                    // element.
                    arg._rt = dspBuf._rt;
                    Win32.Functions.DrawScrollBar.FGLDrawScrollBar(arg, dspBuf);
                });
            drawingContext.DrawImage(bitmap, rt);
        }
    }
}
