using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Draws a picture of the graph library (its GalleryParam) through the native gallery drawing,
    /// stretched to the element's size; the shape's shadow, when used, is drawn with it.
    /// </summary>
    public class GalleryViewer : FrameworkElementBase
    {
        public static readonly DependencyProperty GalleryParamProperty = DependencyProperty.Register(
            "GalleryParam", typeof(GalleryParam), typeof(GalleryViewer),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public GalleryParam GalleryParam
        {
            get { return (GalleryParam)GetValue(GalleryParamProperty); }
            set { SetValue(GalleryParamProperty, value); }
        }

        /// <summary>
        /// The bounds the picture takes when drawn into the given bounds; the bounds themselves
        /// when there is no picture.
        /// </summary>
        public Rect GetBounds(Rect bounds)
        {
            if (GalleryParam == null)
            {
                return bounds;
            }
            GraphParam[] graphParams;
            var param = DrawGallery.GetFGLGalleryFuncParam(bounds, GalleryParam, GetShadow(), out graphParams);
            try
            {
                return DrawGallery.FGLGetGalleryRect(param).ConvertTo();
            }
            finally
            {
                foreach (var graphParam in graphParams)
                {
                    graphParam.Dispose();
                }
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (GalleryParam == null || ActualWidth <= 0 || ActualHeight <= 0)
            {
                return;
            }
            TRect destRect;
            var source = DrawGallery.GetGalleryBitmapSource(ActualWidth, ActualHeight, GalleryParam, GetShadow(), out destRect);
            if (source != null)
            {
                drawingContext.DrawImage(source, destRect.ConvertTo());
            }
        }

        private TShadow? GetShadow()
        {
            return ShapeShadow.GetUseShadow(this) ? MediaHelper.GetTShadow(this, ColorBits) : null;
        }
    }
}
