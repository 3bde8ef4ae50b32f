/*
 * Draws a designer text shape as bitmaps. When appearance is enabled, OnRender computes a border
 * rectangle and renders a rectangle with the shape's fill, line and shadow settings into an
 * off-screen pixel buffer. If the text image is also enabled, it overlays a picture taken from
 * embedded image bytes or from a graphics library. Both helpers fill a native buffer handed over
 * by BitmapHelper, wrapped in a DspBuf, through native draw routines. OnPropertyChanged
 * re-announces appearance changes by name and, for library pictures, calls the RefreshGallery
 * callback when the image or status id changes.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using Torvoto.Core;
    using Torvoto.Presentation;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.GraphicsDesigner.Presentation.Win32;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
    using FenviDor.Hmi.Components.Graphicses;
    using FenviDor.Hmi.Configurations.GlobalConfig;
    using FenviDor.Hmi.Services;

    using Rectangle = FenviDor.Hmi.Components.Graphicses.Rectangle;

    /// <summary>
    /// The template is expected to contain a TextBlock named PART_TextBlock; OnApplyTemplate looks
    /// it up by that name.
    /// </summary>
    [TemplatePart(Name = "PART_TextBlock", Type = typeof(TextBlock))]
    public class StaticText : ControlBase, IHasTextBlock
    {
        public static readonly DependencyProperty TextBlockStyleProperty =
            DependencyProperty.Register("TextBlockStyle", typeof(Style), typeof(StaticText), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Registered as a private field, so only this class can reference the property object,
        /// while the public wrapper below still reads and writes it; AffectsRender makes every
        /// change re-run OnRender.
        /// </summary>
        private static readonly DependencyProperty IsEnableAppearanceProperty =
            DependencyProperty.Register("IsEnableAppearance", typeof(bool), typeof(StaticText), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Private like the previous field; it gates the picture layer in OnRender, which is drawn
        /// only when IsEnableAppearance is also true.
        /// </summary>
        private static readonly DependencyProperty IsEnableTextImageProperty =
            DependencyProperty.Register("IsEnableTextImage", typeof(bool), typeof(StaticText), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 图片显示方式：静态 0，外部图库 1，内部图库 2
        /// </summary>
        public static readonly DependencyProperty PictureOriginProperty =
            DependencyProperty.Register("PictureOrigin", typeof(FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType), typeof(StaticText), new FrameworkPropertyMetadata(FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType.None, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 静态图片数据
        /// </summary>
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register("Image", typeof(byte[]), typeof(StaticText), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 图片id归属页面数据
        /// </summary>
        public static readonly DependencyProperty ImageIdProperty =
            DependencyProperty.Register("ImageId", typeof(Guid), typeof(StaticText), new FrameworkPropertyMetadata(Guid.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 状态Id数据
        /// </summary>
        public static readonly DependencyProperty StatusIdProperty =
            DependencyProperty.Register("StatusId", typeof(int), typeof(StaticText), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Gallery数据
        /// </summary>
        public static readonly DependencyProperty GalleryParamProperty = DependencyProperty.RegisterAttached("GalleryParam", typeof(GalleryParam), typeof(StaticText), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));


        /// <summary>
        /// 设置透明属性
        /// </summary>
        public static readonly DependencyProperty IsPngFileProperty =
            DependencyProperty.Register("IsPngFile", typeof(bool), typeof(StaticText), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 刷新gallery，供ImageId,StatusId触发
        /// </summary>
        public Action RefreshGallery { get; set; }

        /// <summary>
        /// Overriding the default style key makes WPF look up the theme style keyed by StaticText
        /// instead of the base control's style, which is where the PART_TextBlock template comes
        /// from.
        /// </summary>
        static StaticText()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StaticText), new FrameworkPropertyMetadata(typeof(StaticText)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The as-cast leaves TextBlock null when the template has no such part or the part is
            // another type, so users of TextBlock must handle null.
            TextBlock = GetTemplateChild("PART_TextBlock") as TextBlock;
        }

        public TextBlock TextBlock { get; private set; }

        public Style TextBlockStyle
        {
            get { return (Style)GetValue(TextBlockStyleProperty); }
            set { SetValue(TextBlockStyleProperty, value); }
        }

        public bool IsEnableAppearance
        {
            get { return (bool)GetValue(IsEnableAppearanceProperty); }
            set { SetValue(IsEnableAppearanceProperty, value); }
        }

        public bool IsEnableTextImage
        {
            get { return (bool)GetValue(IsEnableTextImageProperty); }
            set { SetValue(IsEnableTextImageProperty, value); }
        }

        /// <summary>
        /// 获取或设置，图片显示方式：静态 0，外部图库 1，内部图库 2
        /// </summary>
        public FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType PictureOrigin
        {
            get { return (FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType)GetValue(PictureOriginProperty); }
            set { SetValue(PictureOriginProperty, value); }
        }

        public byte[] Image
        {
            get { return (byte[])GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        /// <summary>
        /// 获取或设置，图片Id归属的组态Id
        /// </summary>
        public Guid ImageId
        {
            get { return (Guid)GetValue(ImageIdProperty); }
            set { SetValue(ImageIdProperty, value); }
        }

        /// <summary>
        /// 获取或设置，状态Id
        /// </summary>
        public int StatusId
        {
            get { return (int)GetValue(StatusIdProperty); }
            set { SetValue(StatusIdProperty, value); }
        }

        public GalleryParam GalleryParam
        {
            get { return (GalleryParam)GetValue(GalleryParamProperty); }
            set { SetValue(GalleryParamProperty, value); }
        }

        public bool IsPngFile
        {
            get { return (bool)GetValue(IsPngFileProperty); }
            set { SetValue(IsPngFileProperty, value); }
        }

        /// <summary>
        /// Runs for every dependency property change; base handling comes first, then the gallery
        /// refresh, then the name notification.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // RefreshGallery is only invoked for library pictures, and only when ImageId or
            // StatusId change; changing PictureOrigin itself does not trigger it.
            if (PictureOrigin == FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType.GraphicsLibrary)
            {
                if (e.Property == ImageIdProperty || e.Property == StatusIdProperty)
                {
                    // RefreshGallery is an optional callback assigned from outside, so it may be
                    // null.
                    if (null != RefreshGallery)
                        RefreshGallery();
                }
            }

            // ImageId and StatusId appear in both checks, so in library mode one change causes
            // both a gallery refresh and a notification.
            if (e.Property == UseFillProperty
             || e.Property == ForegroundFillColorProperty
             || e.Property == BackgroundFillColorProperty
             || e.Property == FillTypeProperty
             || e.Property == GradientOrientationProperty
             || e.Property == GradientTypeProperty
             || e.Property == TextureUriProperty
             || e.Property == IsLineUsedProperty
             || e.Property == LineColorProperty
             || e.Property == LineWidthProperty
             || e.Property == LineDashStyleProperty
             || e.Property == UseShadowProperty
             || e.Property == ShadowColorProperty
             || e.Property == ShadowXProperty
             || e.Property == ShadowYProperty
             || e.Property == IsEnableAppearanceProperty
            || e.Property == IsEnableTextImageProperty
             || e.Property == PictureOriginProperty
             || e.Property == ImageProperty
             || e.Property == ImageIdProperty
             || e.Property == StatusIdProperty)
            {
                NotifyPropertyChanged(e.Property.Name);
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The parameters parsed here only feed the border-rectangle calculation below; the two
            // bitmap helpers parse their own parameters for drawing.
            DrawPrm drawPrm = PropertiesParser.Parse(this, ColorBits);

            //根据设置，采用抗锯齿
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                var globalConfigModel = HmiServices.ProjectService.CurrentProject.Services.GlobalConfigurationService as IGlobalConfigModel;
                // The option is read from the current project's global configuration; with no open
                // project, or a service that is not an IGlobalConfigModel, anti-aliasing is not
                // requested.
                if (globalConfigModel != null && globalConfigModel.IsAntiAliasing)
                {
                    // Together the checks require the brush flag to be exactly 0: a flag of 1
                    // gives t = 1 and is rejected, and a flag of 4 gives t = 0 but fails the <= 1
                    // test. The pen flag must also be at most 1 and the shadow value not positive.
                    uint t = drawPrm._brh._flag & 3;
                    if (drawPrm._pen._flag <= 1 && drawPrm._shd._c <= 0 && t < 2 && t != 1 && drawPrm._brh._flag <= 1)
                        drawPrm.UseAntiAliasing();
                }
            }

            var canvasRect = new Rect(0, 0, ActualWidth, ActualHeight); // 文本框盒子

            // A full 0 to 360 sweep is requested, so the result is the rectangle for the whole
            // outline within the control box, as computed by the native helper from the parsed
            // parameters.
            var rectRect = GetPieRect.FGLGetSectorRect(canvasRect, 0, 360, drawPrm); // 实际边框矩形

            // With appearance disabled nothing is drawn at all, including the picture.
            if (IsEnableAppearance)
            {
                // 绘制静态背景(文本)
                BitmapSource rectangleBitmapSource = GetRectangleBitmapSource(this, rectRect, canvasRect);
                drawingContext.DrawImage(rectangleBitmapSource, rectRect);

                if (IsEnableTextImage)
                {
                    // The picture bitmap covers the whole control box and is drawn after the
                    // rectangle, so it appears on top.
                    BitmapSource backgroundBitmapSource = GetBackgroundBitmapSource(this, canvasRect);
                    drawingContext.DrawImage(backgroundBitmapSource, canvasRect);
                }
            }
        }

        /// <summary>
        /// 获取矩形(绘制背景)
        /// </summary>
        private BitmapSource GetRectangleBitmapSource(StaticText staticText, Rect canvasRect, Rect rectangRect)
        {
            Rect rt = canvasRect;
            // BitmapHelper creates a bitmap of the given size and runs the callback with a pointer
            // to its pixel buffer; everything drawn into that pointer ends up in the returned
            // BitmapSource.
            return BitmapHelper.GetBitmapSource(rt.Width, rt.Height, (IntPtr t) =>
            {
                DspBuf dspBuf = new DspBuf
                {
                    _rt = TRect.ConvertFrom(rt),
                    _buf = t,
                    _colorBits = staticText.ColorBits,
                };

                // A temporary Rectangle shape is filled with this control's fill, line and shadow
                // settings so that PropertiesParser builds the same drawing parameters it would
                // for a real rectangle of the same size.
                DrawPrm drawPrm = PropertiesParser.Parse(
                    new Shapes.Rectangle
                    {
                        UseFill = staticText.UseFill, //是否使用填充
                        Width = staticText.ActualWidth,
                        Height = staticText.ActualHeight,
                        ForegroundFillColor = staticText.ForegroundFillColor,
                        BackgroundFillColor = staticText.BackgroundFillColor,
                        FillType = staticText.FillType, //填充类型-填充类型(纯色，渐变，纹理等)

                        GradientType = staticText.GradientType, //渐变类型
                        GradientOrientation = staticText.GradientOrientation, //渐变朝向
                        TextureUri = staticText.TextureUri, //使用的纹理
                        IsLineUsed = staticText.IsLineUsed, //是否使用线条
                        LineColor = staticText.LineColor, //线条颜色
                        LineWidth = staticText.LineWidth, //线条宽度
                        LineDashStyle = staticText.LineDashStyle, //线条样式
                        UseShadow = staticText.UseShadow, //是否启用阴影
                        ShadowColor = staticText.ShadowColor, //阴影颜色
                        ShadowX = staticText.ShadowX, //阴影横向偏移
                        ShadowY = staticText.ShadowY //阴影纵向偏移
                    }, staticText.ColorBits);

                // The rectangle is drawn into the buffer described by dspBuf, whose extent is the
                // bitmap size set above.
                DrawRect.FGLDrawRect(rectangRect, drawPrm, dspBuf);
            });
        }

        /// <summary>
        /// 获取背景(绘制图片)
        /// </summary>
        private BitmapSource GetBackgroundBitmapSource(StaticText staticText, Rect canvasRect)
        {
            Rect rt = canvasRect;
            return BitmapHelper.GetBitmapSource(rt.Width, rt.Height, (IntPtr t) =>
            {
                var param = new DspBuf
                {
                    _rt = TRect.ConvertFrom(rt),
                    _buf = t,
                    _colorBits = staticText.ColorBits,
                };

                // The File branch always returns, even when decoding fails, so a file picture
                // never falls through to the library branch; a File origin with null Image falls
                // through but matches neither branch, and draws nothing.
                if (staticText.PictureOrigin == FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType.File && staticText.Image != null)
                {
                    using (var ms = new MemoryStream(staticText.Image))
                    {
                        try
                        {
                            var bitmapGenerator = new BitmapGenerator(ms, staticText.IsPngFile, null, true, false);
                            using (bitmapGenerator)
                            {
                                // The image is resized to the control's actual size rounded to
                                // whole pixels, for example 120.6 by 40.2 becomes 121 by 40.
                                var imgData = bitmapGenerator.GetResizedImageData((int)staticText.ActualWidth.SafeRoundToInt32(), (int)staticText.ActualHeight.SafeRoundToInt32());
                                using (imgData)
                                {
                                    // The source description points straight at the resized
                                    // bitmap's locked pixels via Scan0, so it is only valid inside
                                    // this using block.
                                    var imgRect = new TRect(0, 0, imgData.Bitmap.Width, imgData.Bitmap.Height);
                                    var imgParam = new DspBuf
                                    {
                                        _rt = imgRect,
                                        _colorBits = bitmapGenerator.GetColorBits(),
                                        _buf = imgData.BitmapData.Scan0,
                                    };

                                    // IsPngFile decides whether the picture is drawn with alpha,
                                    // matching the flag passed to BitmapGenerator.
                                    DrawPrm drawPrm = PropertiesParser.Parse(
                                        new StaticPicture
                                        {
                                            UseAlpha = staticText.IsPngFile,
                                            Source = staticText.Image,
                                            PictureOrigin = FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType.File
                                        }, staticText.ColorBits);

                                    // The decoded image is drawn into the whole target buffer area
                                    // rt.
                                    DrawPic.FGLDrawPic(TRect.ConvertFrom(rt), imgParam, drawPrm, param);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any decoding or drawing error is only logged, so the render
                            // continues and the picture layer simply lacks the image.
                            FenviDor.Services.Fs.LoggingService.Debug("draw image failed." + ex);
                        }
                    }

                    return;
                }

                if (staticText.PictureOrigin == FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType.GraphicsLibrary)
                {
                    // Without gallery parameters the library branch draws nothing.
                    if (staticText.GalleryParam != null)
                    {
                        GraphParam[] graphParams = null;
                        // The helper also returns intermediate graph parameters through the out
                        // argument; they must stay alive until FGLDrawGallery has finished and are
                        // disposed only afterwards.
                        FGLGalleryFuncParam galleryFuncParam = DrawGallery.GetFGLGalleryFuncParam(rt, staticText.GalleryParam, null, out graphParams);
                        DrawGallery.FGLDrawGallery(galleryFuncParam, param);

                        if (graphParams != null)
                        {
                            foreach (var graphParam in graphParams)
                                graphParam.Dispose();
                        }
                    }

                    return;
                }
            });
        }

        /// <summary>
        /// 获取左上角坐标
        /// </summary>
        /// <returns></returns>
        protected Point GetTopLeft()
        {
            // Canvas.GetLeft and GetTop return NaN when the attached property was never set, which
            // is mapped to 0 so the point is always usable.
            double left = System.Windows.Controls.Canvas.GetLeft(this);
            double top = System.Windows.Controls.Canvas.GetTop(this);
            if (double.IsNaN(left))
                left = 0.0;
            if (double.IsNaN(top))
                top = 0.0;

            return new Point
            {
                X = left,
                Y = top
            };
        }

        /// <summary>
        /// Accepts hex colors with an optional leading # in 3, 4, 6 or 8 digit form; short forms
        /// double each digit, so F80 gives R FF, G 88, B 00, and 4 or 8 digit forms start with
        /// alpha.
        /// </summary>
        private Color ConvertColorFromString(string colorStr)
        {
            Color color;
            if (!String.IsNullOrWhiteSpace(colorStr))
            {
                colorStr = colorStr.Trim();
                if (colorStr.StartsWith("#"))
                {
                    colorStr = colorStr.Substring(1);
                }

                // Each channel starts at FF, so a string of any other length, such as five digits,
                // yields opaque white.
                byte aVal = 0xFF;
                byte rVal = 0xFF;
                byte gVal = 0xFF;
                byte bVal = 0xFF;
                switch (colorStr.Length)
                {
                    case 3:
                        // Convert.ToByte with base 16 throws a FormatException for a non-hex
                        // digit, so a malformed string is not turned into a default color.
                        rVal = Convert.ToByte(colorStr.Substring(0, 1) + colorStr.Substring(0, 1), 16);
                        gVal = Convert.ToByte(colorStr.Substring(1, 1) + colorStr.Substring(1, 1), 16);
                        bVal = Convert.ToByte(colorStr.Substring(2, 1) + colorStr.Substring(2, 1), 16);
                        break;
                    case 4:
                        aVal = Convert.ToByte(colorStr.Substring(0, 1) + colorStr.Substring(0, 1), 16);
                        rVal = Convert.ToByte(colorStr.Substring(1, 1) + colorStr.Substring(1, 1), 16);
                        gVal = Convert.ToByte(colorStr.Substring(2, 1) + colorStr.Substring(2, 1), 16);
                        bVal = Convert.ToByte(colorStr.Substring(3, 1) + colorStr.Substring(3, 1), 16);
                        break;
                    case 6:
                        rVal = Convert.ToByte(colorStr.Substring(0, 2), 16);
                        gVal = Convert.ToByte(colorStr.Substring(2, 2), 16);
                        bVal = Convert.ToByte(colorStr.Substring(4, 2), 16);
                        break;
                    case 8:
                        aVal = Convert.ToByte(colorStr.Substring(0, 2), 16);
                        rVal = Convert.ToByte(colorStr.Substring(2, 2), 16);
                        gVal = Convert.ToByte(colorStr.Substring(4, 2), 16);
                        bVal = Convert.ToByte(colorStr.Substring(6, 2), 16);
                        break;
                }
                color = Color.FromArgb(aVal, rVal, gVal, bVal);
            }
            else
            {
                // Null, empty or whitespace-only input gives the fixed opaque grey D5 D6 D8.
                color = Color.FromRgb(0xD5, 0xD6, 0xD8);
            }

            return color;
        }
    }
}
