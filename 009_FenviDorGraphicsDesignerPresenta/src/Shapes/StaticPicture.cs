/*
 * Draws a picture shape either from raw image bytes or from a graphics-library entry, choosing the
 * path by PictureOrigin on each render. For file pictures, OnRender defers to the base class only
 * when Source holds bytes. DrawGraphics decodes those bytes with BitmapGenerator, resizes them to
 * the control's actual size and copies the pixels into the supplied display buffer through
 * DrawPic. For library pictures, RendFromGallery asks DrawGallery for a ready bitmap and
 * destination rectangle, adding a shadow when the attached UseShadow flag is set, and draws it
 * straight onto the drawing context.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Services;
using PictureOriginType = FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType;
using Torvoto;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes {
    public class StaticPicture : GraphicsBase {

        #region DependencyProperty

        /// <summary>
        /// IsFixLatitudeScale and IsAllPictures lack AffectsRender, so changing them alone does not
        /// invalidate rendering, unlike the image properties below.
        /// </summary>
        public static readonly DependencyProperty IsFixLatitudeScaleProperty = DependencyProperty.Register(
            "IsFixLatitudeScale", typeof(bool), typeof(StaticPicture),
            new FrameworkPropertyMetadata(Boxes.False));

        public static readonly DependencyProperty IsAllPicturesProperty = DependencyProperty.Register(
            "IsAllPictures", typeof(bool), typeof(StaticPicture),
            new FrameworkPropertyMetadata(Boxes.False));

        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source", typeof(byte[]), typeof(StaticPicture),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty UseTransparentColorProperty = DependencyProperty.Register(
            "UseTransparentColor", typeof(bool), typeof(StaticPicture),
            new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty TransparentColorProperty = DependencyProperty.Register(
            "TransparentColor", typeof(Color), typeof(StaticPicture),
            new FrameworkPropertyMetadata(Colors.Transparent, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty PictureOriginProperty = DependencyProperty.Register(
            "PictureOrigin", typeof(PictureOriginType), typeof(StaticPicture),
            new FrameworkPropertyMetadata(default(PictureOriginType), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// AddOwner shares GalleryViewer's GalleryParam property identity, so the same key works on
        /// both types, while this owner gets its own metadata with a null default and
        /// AffectsRender.
        /// </summary>
        public static readonly DependencyProperty GalleryParamProperty = GalleryViewer.GalleryParamProperty.AddOwner(
            typeof(StaticPicture),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty UseAlphaProperty = DependencyProperty.Register(
            "UseAlpha", typeof(bool), typeof(StaticPicture),
            new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

        public bool IsFixLatitudeScale {
            get { return (bool)GetValue(IsFixLatitudeScaleProperty); }
            set { SetValue(IsFixLatitudeScaleProperty, value); }
        }

        public bool IsAllPictures {
            get { return (bool)GetValue(IsAllPicturesProperty); }
            set { SetValue(IsAllPicturesProperty, value); }
        }

        public byte[] Source {
            get { return (byte[])GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public bool UseTransparentColor {
            get { return (bool)GetValue(UseTransparentColorProperty); }
            set { SetValue(UseTransparentColorProperty, value); }
        }

        public Color TransparentColor {
            get { return (Color)GetValue(TransparentColorProperty); }
            set { SetValue(TransparentColorProperty, value); }
        }

        public PictureOriginType PictureOrigin {
            get { return (PictureOriginType)GetValue(PictureOriginProperty); }
            set { SetValue(PictureOriginProperty, value); }
        }

        public GalleryParam GalleryParam {
            get { return (GalleryParam)GetValue(GalleryParamProperty); }
            set { SetValue(GalleryParamProperty, value); }
        }

        public bool UseAlpha {
            get { return (bool)GetValue(UseAlphaProperty); }
            set { SetValue(UseAlphaProperty, value); }
        }

        #endregion

        #region Ctor

        static StaticPicture() {
            // Picture shapes get false as the default of the inherited IsLineUsed property instead
            // of the base default.
            ShapeDashStyle.IsLineUsedProperty.OverrideMetadata(typeof(StaticPicture),
                new FrameworkPropertyMetadata(Boxes.False));
        }

        #endregion

        protected override Rect CalculateGraphicDstRect(DrawPrm prm) {
            return GetDstRect.FGLGetDstRect(GetInWindowSrcRect(), prm);
        }

        protected override void OnRender(DrawingContext drawingContext) {
            // Any PictureOrigin value other than File or GraphicsLibrary falls through the switch,
            // and nothing is drawn.
            switch (PictureOrigin) {
                case PictureOriginType.File:
                    RendFromSource(drawingContext);
                    break;
                case PictureOriginType.GraphicsLibrary:
                    RendFromGallery(drawingContext);
                    break;
            }
        }

        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters) {
            return BaseHitTestCore(hitTestParameters);
        }

        private void RendFromSource(DrawingContext drawingContext) {
            // With no Source bytes the base rendering is skipped entirely, so an empty file
            // picture draws nothing.
            if (Source != null) {
                base.OnRender(drawingContext);
            }
        }

        protected override void DrawGraphics(DrawPrm prm, DspBuf dspBuf, DrawingContext drawingContext) {
            var rect = GetInWindowSrcRect();
            var dp = PropertiesParser.Parse(this, ColorBits);
            var matrix = FGLMatrix.FGLGetMatrix(TRect.ConvertFrom(new Rect(new Point(0, 0), new Size(Width, Height))), dp);
            matrix.Transform(new Point(0, 0)).Offset(rect.Left, rect.Top);
            // Source must be non-null here, because new MemoryStream throws on a null array.
            using (var memoryStream = new MemoryStream(Source)) {
                try {
                    // With UseTransparentColor on, the WPF TransparentColor is converted and
                    // passed along with a true flag; otherwise the generator receives only the
                    // alpha choice.
                    using (var bitmapGenerator = UseTransparentColor
                        ? new BitmapGenerator(memoryStream, UseAlpha, TransparentColor.ConvertTo(), true)
                        : new BitmapGenerator(memoryStream, UseAlpha)) {
                        // The image is resized to the control's rounded actual width and height,
                        // so the pixel buffer matches the on-screen size rather than the image's
                        // own size.
                        using (
                            var result = bitmapGenerator.GetResizedImageData(
                                ActualWidth.SafeRoundToInt32(),
                                ActualHeight.SafeRoundToInt32())) {
                            // The display buffer only borrows Scan0 from the result's bitmap data,
                            // so FGLDrawPic has to run inside this using block, before result is
                            // disposed.
                            var src = new DspBuf {
                                _rt = new TRect(0, 0, result.Bitmap.Width, result.Bitmap.Height),
                                _colorBits = bitmapGenerator.GetColorBits(),
                                _buf = result.BitmapData.Scan0
                            };
                            DrawPic.FGLDrawPic(TRect.ConvertFrom(rect), src, prm, dspBuf);
                        }
                    }
                } catch (Exception ex) {
                    // A decode or draw failure is only logged at debug level, and the shape is
                    // left undrawn for this pass instead of breaking rendering.
                    Fs.LoggingService.Debug("draw image failed." + ex);
                }
            }
        }

        private void RendFromGallery(DrawingContext drawingContext) {
            // Without a GalleryParam there is nothing to look up, so the shape draws nothing.
            if (GalleryParam == null) {
                return;
            }
            TShadow? shadow = null;
            // The shadow is built from this shape's settings only when the attached UseShadow flag
            // is on; otherwise null is passed.
            if (ShapeShadow.GetUseShadow(this)) {
                shadow = this.GetTShadow(ColorBits);
            }
            TRect destRect;
            // DrawGallery returns the bitmap and, through destRect, where to place it; the bitmap
            // is drawn directly, bypassing base.OnRender.
            var src = DrawGallery.GetGalleryBitmapSource(ActualWidth, ActualHeight, GalleryParam, shadow,
                out destRect);
            drawingContext.DrawImage(src, destRect.ConvertTo());
        }
    }
}
