/*
 * Draws a sector (pie) chart control by painting three bitmaps of the same rectangle in OnRender:
 * a background rectangle or picture, one fan-shaped bar per channel, and a legend made of a title
 * and one row per channel. Almost every setting is a dependency property flagged AffectsRender, so
 * any change to it causes a repaint. OnPropertyChanged also forwards most of these settings to
 * NotifyPropertyChanged and calls the RefreshGallery and RefreshText callbacks for gallery and
 * text changes. GetBarBitmapSource splits the angle span into equal integer steps through GetPos
 * and styles each channel through GetBarPrm. Sector colors and legend marker colors use the same
 * lookup, ChannelColorTempList first and DefaultColorList second, so legend row i matches sector
 * i.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Window;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Pie chart(bar sector)
    /// </summary>
    public partial class PieChart : ItemsControlBase<PieChartChannelItem>
    {
        #region Callback

        /// <summary>
        /// Bitmap callback
        /// </summary>
        public Action RefreshGallery { get; set; }

        /// <summary>
        /// Text callback
        /// </summary>
        public Action RefreshText { get; set; }
        #endregion

        #region Properties

        #region ChannelNum

        /// <summary>
        /// Number
        /// </summary>
        private static readonly DependencyProperty ChannelNumProperty =
            DependencyProperty.Register(
                "ChannelNum",
                typeof(int),
                typeof(PieChart),
                new FrameworkPropertyMetadata(4, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Number
        /// </summary>
        public int ChannelNum
        {
            // ChannelNum sets how many sectors are drawn and is the divisor for the per-channel
            // step in GetBarBitmapSource. A value of zero makes that integer division throw
            // DivideByZeroException while rendering. The default is 4.
            get { return (int)GetValue(ChannelNumProperty); }
            set { SetValue(ChannelNumProperty, value); }
        }

        #endregion

        #region SectorDirection

        /// <summary>
        /// Extent
        /// </summary>
        private static readonly DependencyProperty SectorDirectionProperty =
            DependencyProperty.Register(
                "SectorDirection",
                typeof(BarSectorDirection),
                typeof(PieChart),
                new FrameworkPropertyMetadata(BarSectorDirection.Clockwise, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Extent
        /// </summary>
        public BarSectorDirection SectorDirection
        {
            // GetPos switches on this value. Any value other than Clockwise or Anticlockwise makes
            // GetPos throw ArgumentOutOfRangeException during rendering.
            get { return (BarSectorDirection)GetValue(SectorDirectionProperty); }
            set { SetValue(SectorDirectionProperty, value); }
        }
        #endregion

        #region StartAngle

        /// <summary>
        /// Starting angle
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.Register(
                "StartAngle",
                typeof(int),
                typeof(PieChart),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Starting angle
        /// </summary>
        public int StartAngle
        {
            // GetBarBitmapSource reads StartAngle once, before its drawing callback, to compute
            // the span. GetBarPrm passes it unchanged into every bar's _arc.
            get { return (int)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }
        #endregion

        #region EndAngle

        /// <summary>
        /// End angle
        /// </summary>
        public static readonly DependencyProperty EndAngleProperty =
            DependencyProperty.Register(
                "EndAngle",
                typeof(int),
                typeof(PieChart),
                new FrameworkPropertyMetadata(360, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// End angle
        /// </summary>
        public int EndAngle
        {
            // With the default StartAngle of 0, an EndAngle of 360 spans the full circle. Equal
            // start and end angles also give a 360-degree span, because the wrap formula in
            // GetBarBitmapSource adds 360.
            get { return (int)GetValue(EndAngleProperty); }
            set { SetValue(EndAngleProperty, value); }
        }
        #endregion

        #region SecterWidth

        /// <summary>
        /// Width
        /// </summary>
        public static readonly DependencyProperty SecterWidthProperty =
            DependencyProperty.Register(
                "SecterWidth",
                typeof(int),
                typeof(PieChart),
                new FrameworkPropertyMetadata(50, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Width
        /// </summary>
        public int SecterWidth
        {
            // GetBarPrm copies this value into the bar parameters as _scale. It is the same for
            // every channel.
            get { return (int)GetValue(SecterWidthProperty); }
            set { SetValue(SecterWidthProperty, value); }
        }

        #endregion

        #region IsBorder

        /// <summary>
        /// Border
        /// </summary>
        private static readonly DependencyProperty IsBorderProperty =
            DependencyProperty.Register(
                "IsBorder",
                typeof(bool),
                typeof(PieChart),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Outer border frame
        /// </summary>
        public bool IsBorder
        {
            // When this is true, GetBarPrm calls UseBorderColor on each bar. The solid 1-wide
            // BorderColor pen is built either way.
            get { return (bool)GetValue(IsBorderProperty); }
            set { SetValue(IsBorderProperty, value); }
        }

        #endregion

        #region BorderColor

        /// <summary>
        /// Border color
        /// </summary>
        private static readonly DependencyProperty BorderColorProperty =
            DependencyProperty.Register(
                "BorderColor",
                typeof(string),
                typeof(PieChart),
                new FrameworkPropertyMetadata("#000000",
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Border color (string)
        /// </summary>
        public string BorderColor
        {
            // ConvertColorFromString parses this value, so it accepts 3, 4, 6 or 8 hex digits with
            // or without a leading '#'.
            get { return (string)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        #endregion

        #region ChannelColorTempList

        /// <summary>
        /// The default is null. While the list is null, or shorter than the channel index being
        /// drawn, that channel takes its color from DefaultColorList instead.
        /// </summary>
        private static readonly DependencyProperty ChannelColorTempListProperty = DependencyProperty.Register("ChannelColorTempList",
            typeof(List<string>), typeof(PieChart),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Channel color list (color strings)
        /// </summary>
        public List<string> ChannelColorTempList
        {
            get
            {
                // Both GetBarPrm and the legend loop in GetTextBitmapSource index this list by
                // channel position.
                return (List<string>)GetValue(ChannelColorTempListProperty);
            }
            set
            {
                SetValue(ChannelColorTempListProperty, value);
            }
        }

        #endregion

        #region IsPropertyChange

        /// <summary>
        /// Changing this value repaints the control through AffectsRender, and OnPropertyChanged
        /// forwards it to NotifyPropertyChanged.
        /// </summary>
        private static readonly DependencyProperty IsPropertyChangeProperty = DependencyProperty.Register("IsPropertyChange",
            typeof(bool), typeof(PieChart),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifier delimitation configuration switch
        /// </summary>
        public bool IsPropertyChange
        {
            get
            {
                return (bool)GetValue(IsPropertyChangeProperty);
            }
            set
            {
                SetValue(IsPropertyChangeProperty, value);
            }
        }

        #endregion

        #region BackgroundFillMode

        /// <summary>
        /// Background fill mode
        /// </summary>
        public static readonly DependencyProperty BackgroundFillModeProperty =
            DependencyProperty.Register(
                "BackgroundFillMode",
            typeof(BackgroundFillType),
                typeof(PieChart),
                new FrameworkPropertyMetadata(BackgroundFillType.SolidColor,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Background fill mode
        /// </summary>
        public BackgroundFillType BackgroundFillMode
        {
            // Image selects the picture branch of GetBackgroundBitmapSource. Any other value is
            // passed as the FillType of the background Rectangle.
            get { return (BackgroundFillType)GetValue(BackgroundFillModeProperty); }
            set { SetValue(BackgroundFillModeProperty, value); }
        }

        #endregion

        #region BackgroundColor

        /// <summary>
        /// Background color
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyProperty.Register(
                "BackgroundColor",
                typeof(string),
                typeof(PieChart),
                new FrameworkPropertyMetadata("#000000",
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Background color
        /// </summary>
        public string BackgroundColor
        {
            // BackgroundColor and ForegroundColor become the background rectangle's two fill
            // colors. An empty or whitespace value gets the fixed fallback color from
            // ConvertColorFromString.
            get { return (string)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        #endregion

        #region Texture

        /// <summary>
        /// Texture path
        /// </summary>
        public static readonly DependencyProperty TextureProperty =
            DependencyProperty.Register(
                "Texture",
                typeof(string),
                typeof(PieChart),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Texture path
        /// </summary>
        public string Texture
        {
            // Texture is read only in the non-image background path, where it becomes the
            // rectangle's TextureUri.
            get { return (string)GetValue(TextureProperty); }
            set { SetValue(TextureProperty, value); }
        }

        #endregion

        #region ForegroundColor

        /// <summary>
        /// Foreground color
        /// </summary>
        public static readonly DependencyProperty ForegroundColorProperty =
            DependencyProperty.Register(
                "ForegroundColor",
                typeof(string),
                typeof(PieChart),
                new FrameworkPropertyMetadata("#000000",
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Foreground color
        /// </summary>
        public string ForegroundColor
        {
            get { return (string)GetValue(ForegroundColorProperty); }
            set { SetValue(ForegroundColorProperty, value); }
        }

        #endregion

        #region GradientOrientation

        /// <summary>
        /// Gradient fill direction
        /// </summary>
        public static readonly DependencyProperty GradientOrientationProperty =
            DependencyProperty.Register(
                "GradientOrientation",
                typeof(GradientOrientationType),
                typeof(PieChart),
                new FrameworkPropertyMetadata(GradientOrientationType.Horizontal,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Gradient fill direction
        /// </summary>
        public GradientOrientationType GradientOrientation
        {
            // GradientOrientation and GradientMode are only read when building the background
            // rectangle, not in Image fill mode.
            get { return (GradientOrientationType)GetValue(GradientOrientationProperty); }
            set { SetValue(GradientOrientationProperty, value); }
        }

        #endregion

        #region GradientMode

        /// <summary>
        /// Gradient fill mode
        /// </summary>
        public static readonly DependencyProperty GradientModeProperty =
            DependencyProperty.Register(
                "GradientMode",
                typeof(GradientType),
                typeof(PieChart),
                new FrameworkPropertyMetadata(GradientType.AllGradual,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Gradient fill mode
        /// </summary>
        public GradientType GradientMode
        {
            // This value passes straight into the Rectangle's GradientType. How that value is
            // applied is left to the rectangle drawing routine.
            get { return (GradientType)GetValue(GradientModeProperty); }
            set { SetValue(GradientModeProperty, value); }
        }

        #endregion

        #region BackgroundBorderColor

        /// <summary>
        /// Background frame color
        /// </summary>
        public static readonly DependencyProperty BackgroundBorderColorProperty =
            DependencyProperty.Register(
                "BackgroundBorderColor",
                typeof(string),
                typeof(PieChart),
                new FrameworkPropertyMetadata("#000000",
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Background frame color
        /// </summary>
        public string BackgroundBorderColor
        {
            // BackgroundBorderColor and BorderThickness set the outline of the background
            // rectangle, which always has IsLineUsed set. BorderColor, by contrast, is the pen for
            // the sectors.
            get { return (string)GetValue(BackgroundBorderColorProperty); }
            set { SetValue(BackgroundBorderColorProperty, value); }
        }

        #endregion

        #region BorderThickness

        /// <summary>
        /// Frame thickness
        /// </summary>
        public static readonly DependencyProperty BorderThicknessProperty =
            DependencyProperty.Register(
                "BorderThickness",
                typeof(int),
                typeof(PieChart),
                new FrameworkPropertyMetadata(0,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Frame thickness
        /// </summary>
        public int BorderThickness
        {
            // An outline thickness of 0, the default, is still passed as LineWidth with IsLineUsed
            // true.
            get { return (int)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        #endregion

        #region ImageSourceType

        /// <summary>
        /// Mode type
        /// </summary>
        public static readonly DependencyProperty ImageSourceTypeProperty =
            DependencyProperty.Register(
                "ImageSourceType",
                typeof(ImageSourceType),
                typeof(PieChart),
                new FrameworkPropertyMetadata(ImageSourceType.File,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Mode type
        /// </summary>
        public ImageSourceType ImageSourceType
        {
            // In Image fill mode, this chooses between the Image bytes (File) and GalleryParam
            // (GraphLib). It also gates the RefreshGallery callback in OnPropertyChanged.
            get { return (ImageSourceType)GetValue(ImageSourceTypeProperty); }
            set { SetValue(ImageSourceTypeProperty, value); }
        }

        #endregion

        #region Image

        /// <summary>
        /// Picture (hard image)
        /// </summary>
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register(
                "Image",
                typeof(byte[]),
                typeof(PieChart),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Picture (hard image)
        /// </summary>
        public byte[] Image
        {
            // These raw encoded image bytes are decoded and resized again on every background
            // render while the fill mode is Image and the source is File.
            get { return (byte[])GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        #endregion

        #region ImageId

        /// <summary>
        /// Picture (Gallery Identifier).
        /// </summary>
        public static readonly DependencyProperty ImageIdProperty =
         DependencyProperty.Register(
             "ImageId",
             typeof(Guid),
             typeof(PieChart),
             new FrameworkPropertyMetadata(Guid.Empty,
                 FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Picture (Gallery Identifier).
        /// </summary>
        public Guid ImageId
        {
            // A change to ImageId or StatusId invokes RefreshGallery, but only while
            // ImageSourceType is GraphLib.
            get { return (Guid)GetValue(ImageIdProperty); }
            set { SetValue(ImageIdProperty, value); }
        }

        #endregion

        #region StatusId

        /// <summary>
        /// Picture (status)
        /// </summary>
        public static readonly DependencyProperty StatusIdProperty =
             DependencyProperty.Register(
                 "StatusId",
                 typeof(int),
                 typeof(PieChart),
                 new FrameworkPropertyMetadata(0,
                     FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Picture (status)
        /// </summary>
        public int StatusId
        {
            // Outside GraphLib mode, a StatusId change only repaints the control and is forwarded
            // to NotifyPropertyChanged.
            get { return (int)GetValue(StatusIdProperty); }
            set { SetValue(StatusIdProperty, value); }
        }

        #endregion

        #region GalleryParam

        /// <summary>
        /// Gallery attribute parameters
        /// </summary>
        public static readonly DependencyProperty GalleryParamProperty =
            DependencyProperty.RegisterAttached(
            "GalleryParam",
            typeof(GalleryParam),
            typeof(PieChart),
            new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Gallery attribute parameters
        /// </summary>
        public GalleryParam GalleryParam
        {
            // This property is registered with RegisterAttached but read through this instance
            // wrapper. When it is null, the gallery background branch draws nothing.
            get { return (GalleryParam)GetValue(GalleryParamProperty); }
            set { SetValue(GalleryParamProperty, value); }
        }

        #endregion

        #region PointX

        /// <summary>
        /// X-x-coordinate
        /// </summary>
        private static readonly DependencyProperty PointXProperty =
             DependencyProperty.Register(
                 "PointX",
                 typeof(int),
                 typeof(PieChart),
                 new FrameworkPropertyMetadata(0,
                     FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// X coordinates
        /// </summary>
        public int PointX
        {
            // PointX and PointY offset the legend from the chart rectangle's top-left corner. The
            // title and every channel row are placed relative to them.
            get { return (int)GetValue(PointXProperty); }
            set { SetValue(PointXProperty, value); }
        }

        #endregion

        #region PointY

        /// <summary>
        /// Y-coordinates
        /// </summary>
        private static readonly DependencyProperty PointYProperty =
             DependencyProperty.Register(
                 "PointY",
                 typeof(int),
                 typeof(PieChart),
                 new FrameworkPropertyMetadata(0,
                     FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Y-coordinates
        /// </summary>
        public int PointY
        {
            // PointY is the top of the title. Channel rows start below it at PointY plus the title
            // height, or at PointY itself when no title is drawn.
            get { return (int)GetValue(PointYProperty); }
            set { SetValue(PointYProperty, value); }
        }

        #endregion

        #region ChannelTextUsingType

        /// <summary>
        /// Text type
        /// </summary>
        private static readonly DependencyProperty ChannelTextUsingTypeProperty =
             DependencyProperty.Register(
                 "ChannelTextUsingType",
                 typeof(TextUsingType),
                 typeof(PieChart),
                 new FrameworkPropertyMetadata(TextUsingType.None,
                     FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Text type
        /// </summary>
        public TextUsingType ChannelTextUsingType
        {
            // A change to ChannelTextUsingType or TitleTextUsingType invokes RefreshText when that
            // callback is set.
            get { return (TextUsingType)GetValue(ChannelTextUsingTypeProperty); }
            set { SetValue(ChannelTextUsingTypeProperty, value); }
        }

        #endregion

        #region ChannelFontInfo

        /// <summary>
        /// Font parameters.
        /// </summary>
        private static readonly DependencyProperty ChannelFontInfoProperty =
            DependencyProperty.Register("ChannelFontInfo", typeof(FontParameter),
                typeof(PieChart),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Font parameters.
        /// </summary>
        public FontParameter ChannelFontInfo
        {
            get
            {
                // ChannelFontInfo is used to measure and draw each legend row. When
                // IsSameWithChannel is true, it is also the base for the title font.
                return (FontParameter)GetValue(ChannelFontInfoProperty);
            }
            set
            {
                SetValue(ChannelFontInfoProperty, value);
            }
        }

        #endregion

        #region TitleTextUsingType

        /// <summary>
        /// Header Text Type
        /// </summary>
        private static readonly DependencyProperty TitleTextUsingTypeProperty =
             DependencyProperty.Register(
                 "TitleTextUsingType",
                 typeof(TextUsingType),
                 typeof(PieChart),
                 new FrameworkPropertyMetadata(TextUsingType.None,
                     FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Header Text Type
        /// </summary>
        public TextUsingType TitleTextUsingType
        {
            get { return (TextUsingType)GetValue(TitleTextUsingTypeProperty); }
            set { SetValue(TitleTextUsingTypeProperty, value); }
        }

        #endregion

        #region TitleFontInfo

        /// <summary>
        /// Title font.
        /// </summary>
        private static readonly DependencyProperty TitleFontInfoProperty =
            DependencyProperty.Register("TitleFontInfo", typeof(FontParameter),
                typeof(PieChart),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Title font.
        /// </summary>
        public FontParameter TitleFontInfo
        {
            get
            {
                // TitleFontInfo is used for the title only when IsSameWithChannel is false.
                return (FontParameter)GetValue(TitleFontInfoProperty);
            }
            set
            {
                SetValue(TitleFontInfoProperty, value);
            }
        }

        #endregion

        #region IsUseDisplayTitle

        /// <summary>
        /// Displays the title in the chart
        /// </summary>
        private static readonly DependencyProperty IsUseDisplayTitleProperty =
             DependencyProperty.Register(
                 "IsUseDisplayTitle",
                 typeof(bool),
                 typeof(PieChart),
                 new FrameworkPropertyMetadata(true,
                     FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Displays the title in the chart
        /// </summary>
        public bool IsUseDisplayTitle
        {
            // When this is false, the first text entry is still consumed as the title and skipped.
            // Channel rows then start at PointY with no title offset.
            get { return (bool)GetValue(IsUseDisplayTitleProperty); }
            set { SetValue(IsUseDisplayTitleProperty, value); }
        }

        #endregion

        #region IsSameWithChannel

        /// <summary>
        /// Same as channel
        /// </summary>
        private static readonly DependencyProperty IsSameWithChannelProperty =
             DependencyProperty.Register(
                 "IsSameWithChannel",
                 typeof(bool),
                 typeof(PieChart),
                 new FrameworkPropertyMetadata(true,
                     FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Same as channel
        /// </summary>
        public bool IsSameWithChannel
        {
            // When this is true, the title font is the result of FontParameter.GetCopy on
            // ChannelFontInfo with FontSize raised by 8.
            get { return (bool)GetValue(IsSameWithChannelProperty); }
            set { SetValue(IsSameWithChannelProperty, value); }
        }

        #endregion

        #region IsFontChange

        private static readonly DependencyProperty IsFontChangeProperty =
             DependencyProperty.Register(
                 "IsFontChange",
                 typeof(bool),
                 typeof(PieChart),
                 new FrameworkPropertyMetadata(false,
                     FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Is the font changed
        /// </summary>
        public bool IsFontChange
        {
            // Beyond repainting and being forwarded to NotifyPropertyChanged, OnPropertyChanged
            // gives this value no special handling.
            get { return (bool)GetValue(IsFontChangeProperty); }
            set { SetValue(IsFontChangeProperty, value); }
        }

        #endregion

        #endregion

        #region Methods

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base call runs first so WPF's own change handling, including the AffectsRender
            // invalidation, happens before the callbacks below.
            base.OnPropertyChanged(e);
            // With a File source, a change to ImageId or StatusId does not invoke RefreshGallery.
            // It only causes the repaint and the notification below.
            if (ImageSourceType == ImageSourceType.GraphLib)
            {
                if ((e.Property == ImageIdProperty || e.Property == StatusIdProperty))
                {
                    if (RefreshGallery != null) RefreshGallery();
                }
            }
            // RefreshText fires on a change to ChannelNum or to either TextUsingType property. A
            // null callback is skipped.
            if (e.Property == ChannelNumProperty || e.Property == ChannelTextUsingTypeProperty ||
                e.Property == TitleTextUsingTypeProperty)
            {
                if (RefreshText != null) RefreshText();
            }
            // The properties listed here, including the base class's ItemsSourceProperty, are
            // forwarded by their registered names. ChannelColorTempList, GalleryParam and the two
            // TextUsingType properties are not in this list.
            if (e.Property == ChannelNumProperty || e.Property == SectorDirectionProperty ||
                e.Property == StartAngleProperty || e.Property == EndAngleProperty || e.Property == SecterWidthProperty ||
                e.Property == IsBorderProperty || e.Property == BorderColorProperty ||
                e.Property == IsPropertyChangeProperty ||
                e.Property == BackgroundFillModeProperty || e.Property == BackgroundColorProperty ||
                e.Property == TextureProperty || e.Property == ForegroundColorProperty ||
                e.Property == GradientOrientationProperty ||
                e.Property == GradientModeProperty || e.Property == BackgroundBorderColorProperty ||
                e.Property == BorderThicknessProperty ||
                e.Property == ImageSourceTypeProperty || e.Property == ImageProperty ||
                e.Property == ImageIdProperty || e.Property == StatusIdProperty
                || e.Property == PointXProperty || e.Property == PointYProperty ||
                e.Property == ChannelFontInfoProperty || e.Property == TitleFontInfoProperty ||
                e.Property == IsUseDisplayTitleProperty || e.Property == IsSameWithChannelProperty ||
                e.Property == ItemsSourceProperty || e.Property == IsFontChangeProperty)
            {
                NotifyPropertyChanged(e.Property.Name);
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The canvas covers the whole control, taken from ActualWidth and ActualHeight.
            var canvasRect = new Rect(0, 0, ActualWidth, ActualHeight);
            // arg holds the control's parsed drawing settings at its ColorBits depth. Here it is
            // used only to compute the sector rectangle.
            var arg = PropertiesParser.Parse(this, ColorBits);
            // The rectangle is computed for a fixed 0 to 360 range rather than for StartAngle and
            // EndAngle. All three layers share it, so background, sectors and legend line up in
            // the same box.
            var rect = GetPieRect.FGLGetSectorRect(canvasRect, 0, 360, arg);
            var defaultBitmapSource = GetBackgroundBitmapSource(this, rect);
            // The layers are drawn in order: background, then sectors, then legend. Each later
            // bitmap is composited over the earlier ones, so changing this order would hide
            // layers.
            drawingContext.DrawImage(defaultBitmapSource, rect);
            var pieBitmapSource = GetBarBitmapSource(this, rect);
            drawingContext.DrawImage(pieBitmapSource, rect);
            var textBitmapSource = GetTextBitmapSource(this, rect);
            drawingContext.DrawImage(textBitmapSource, rect);
        }

        #region Methods

        #region Background rendering

        /// <summary>
        /// BitmapHelper creates a bitmap the size of canvasRect and passes its pixel buffer to the
        /// callback as t. DspBuf wraps that buffer with the rectangle and the color depth that the
        /// FGL drawing routines expect.
        /// </summary>
        private BitmapSource GetBackgroundBitmapSource(PieChart pieChart, Rect canvasRect)
        {
            var rt = canvasRect;
            return BitmapHelper.GetBitmapSource(rt.Width, rt.Height, (t) =>
            {
                var dsp = new DspBuf
                {
                    _rt = TRect.ConvertFrom(rt),
                    _buf = t,
                    _colorBits = pieChart.ColorBits
                };
                // There are three outcomes: a File picture, a gallery picture, or a filled
                // rectangle. In Image mode with no bytes for File, or no GalleryParam for
                // GraphLib, nothing is drawn and the buffer stays as BitmapHelper supplied it.
                if (pieChart.BackgroundFillMode == BackgroundFillType.Image)
                {
                    if (pieChart.ImageSourceType == ImageSourceType.File && pieChart.Image != null)
                    {
                        // BitmapGenerator reads from this stream. The nested usings keep the
                        // stream, the generator and the resized data alive until FGLDrawPic has
                        // finished.
                        using (var ms = new MemoryStream(pieChart.Image))
                        {
                            try
                            {
                                //Generates the bitmap data of the resized file
                                var bitmapGenerator = new BitmapGenerator(ms, false, null, true, false);
                                using (bitmapGenerator)
                                {
                                    // The picture is resized to the control's ActualWidth and
                                    // ActualHeight, rounded by SafeRoundToInt32, not to
                                    // canvasRect. The resized data supplies both the pixel pointer
                                    // and the size of the picture buffer.
                                    using (var resizedBitmapData = bitmapGenerator.GetResizedImageData(
                                      pieChart.ActualWidth.SafeRoundToInt32(),
                                      pieChart.ActualHeight.SafeRoundToInt32()))
                                    {
                                        var pictureDsp = new DspBuf
                                        {
                                            _rt = new TRect(0, 0, resizedBitmapData.Bitmap.Width,
                                                resizedBitmapData.Bitmap.Height),
                                            _colorBits = bitmapGenerator.GetColorBits(),
                                            _buf = resizedBitmapData.BitmapData.Scan0
                                        };
                                        // A temporary StaticPicture is built only to obtain
                                        // picture drawing parameters, with alpha off and the same
                                        // image bytes.
                                        var param = PropertiesParser.Parse(new StaticPicture()
                                        {
                                            UseAlpha = false,
                                            Source = pieChart.Image,
                                            PictureOrigin = FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType.File
                                        },
                                            pieChart.ColorBits);

                                        // The resized picture buffer is drawn into dsp across the
                                        // whole target rectangle.
                                        DrawPic.FGLDrawPic(TRect.ConvertFrom(rt), pictureDsp, param, dsp);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Any failure while decoding, resizing or drawing is logged at
                                // debug level and swallowed. A bad image therefore leaves the
                                // background undrawn and OnRender continues with the sectors and
                                // text.
                                FenviDor.Services.Fs.LoggingService.Debug(@"draw image failed." + e);
                            }
                        }
                    }
                    else if (pieChart.ImageSourceType == ImageSourceType.GraphLib && pieChart.GalleryParam != null)
                    {
                        GraphParam[] galleryBackgroundParam;
                        // This call returns the gallery drawing parameters. Through its out
                        // argument it also returns an array of GraphParam objects that this method
                        // disposes after drawing.
                        var galleryParam = DrawGallery.GetFGLGalleryFuncParam(rt, pieChart.GalleryParam, null,
                            out galleryBackgroundParam);
                        DrawGallery.FGLDrawGallery(galleryParam, dsp);
                        // The out array may be null. Each element is disposed only after
                        // FGLDrawGallery has used it.
                        if (galleryBackgroundParam != null)
                        {
                            foreach (var item in galleryBackgroundParam)
                            {
                                item.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    // For any non-image fill mode, a rectangle the size of the control is filled
                    // and outlined. Fill type, gradient and texture settings pass straight through
                    // to it.
                    var param =
                        PropertiesParser.Parse(new Rectangle
                        {
                            UseFill = true,
                            Width = pieChart.ActualWidth,
                            Height = pieChart.ActualHeight,
                            ForegroundFillColor = ConvertColorFromString(pieChart.ForegroundColor),
                            BackgroundFillColor = ConvertColorFromString(pieChart.BackgroundColor),
                            FillType = pieChart.BackgroundFillMode,
                            GradientType = pieChart.GradientMode,
                            GradientOrientation = pieChart.GradientOrientation,
                            TextureUri = pieChart.Texture,
                            IsLineUsed = true,
                            LineColor = ConvertColorFromString(pieChart.BackgroundBorderColor),
                            LineWidth = pieChart.BorderThickness
                        }, pieChart.ColorBits);
                    DrawRect.FGLDrawRect(rt, param, dsp);
                }
            });
        }
        #endregion

        #region Render the Sector Chart
        /// <summary>
        /// Render the Sector Chart
        /// </summary>
        /// <param name="pieChart"></param>
        /// <param name="canvasRect"></param>
        /// <returns></returns>
        private BitmapSource GetBarBitmapSource(PieChart pieChart, Rect canvasRect)
        {
            // The start and end angles are captured before the callback. ChannelNum and the colors
            // are still read through pieChart inside it.
            var rt = canvasRect;
            var startAngle = pieChart.StartAngle;
            var endAngle = pieChart.EndAngle;

            return BitmapHelper.GetBitmapSource(rt.Width, rt.Height, (t) =>
            {
                //Drawing data
                var dsp = new DspBuf { _rt = TRect.ConvertFrom(rt), _buf = t, _colorBits = pieChart.ColorBits };

                // This is the span in degrees. For example, 30 to 300 gives 270, 300 to 60 gives
                // 60 + 360 - 300 = 120, and equal angles give 360.
                var gap = endAngle > startAngle ? endAngle - startAngle : endAngle + 360 - startAngle;
                var channelNum = pieChart.ChannelNum;
                // Integer division truncates, so a gap of 100 over 3 channels gives a step of 33.
                // GetPos gives the leftover degrees to the last channel.
                var step = gap / channelNum;

                // Each channel gets its offsets from GetPos and its style from GetBarPrm. All bars
                // draw into the same dsp, so they share one bitmap.
                for (var channelIndex = 0; channelIndex < channelNum; channelIndex++)
                {
                    var pos = GetPos(pieChart, channelIndex, gap, step);
                    var barPrm = GetBarPrm(pieChart, channelIndex);
                    DrawBar.FGLDrawBar(pos, barPrm, dsp);
                }
            });
        }
        #endregion

        #region Text rendering

        /// <summary>
        /// isFirst marks the first text entry as the title. Every later entry is treated as a
        /// channel row.
        /// </summary>
        private BitmapSource GetTextBitmapSource(PieChart pieChart, Rect canvasRect)
        {
            var rt = canvasRect;
            bool isFirst = true;
            return BitmapHelper.GetBitmapSource(rt.Width, rt.Height, (t) =>
            {
                //Drawing data
                var dsp = new DspBuf { _rt = TRect.ConvertFrom(rt), _buf = t, _colorBits = pieChart.ColorBits };
                //UI interface height

                var height = 0;
                //Current channel index
                var index = 0;
                // Texts come from Items' LocalizedContent first. ItemsSource is only used when
                // Items is empty.
                var list =
                    Items.Select(item => item.LocalizedContent).ToList();
                if (Items.Count() == 0 && ItemsSource != null)
                {
                    foreach (var item in ItemsSource)
                    {
                        // Each ItemsSource element is cast to IReadonlyText, so an element of any
                        // other type throws InvalidCastException.
                        list.Add(((IReadonlyText)item).Text);
                    }
                }

                foreach (var text in list)
                {
                    // The first entry always goes down the title branch, even when
                    // IsUseDisplayTitle is false. As a result, channel rows use entries two
                    // onward.
                    if (isFirst)
                    {
                        isFirst = false;
                        if (pieChart.IsUseDisplayTitle)
                        {
                            // The title area runs from PointX to the right edge. It is clamped to
                            // 1 so that a PointX at or beyond the edge still gives a valid
                            // rectangle.
                            var width = rt.Width - pieChart.PointX;
                            if (width <= 0)
                            {
                                width = 1;
                            }
                            FontParameter pfont = null;
                            if (IsSameWithChannel)
                            {
                                // The title is drawn larger than the channel rows; for example, a
                                // channel font size of 12 gives a title size of 20.
                                pfont = FontParameter.GetCopy(pieChart.ChannelFontInfo);
                                pfont.FontSize += 8;
                            }
                            else
                            {
                                pfont = pieChart.TitleFontInfo;
                            }
                            // The measured height sets the title rectangle and is also the
                            // starting vertical offset for the first channel row.
                            var size = GetTextSize(text, pfont);

                            var extRect = new Rect(rt.Left + pieChart.PointX, rt.Top + pieChart.PointY, width,
                                size.Height);
                            DrawText(text, pfont, extRect, dsp, pieChart.ColorBits);

                            height = Convert.ToInt32(size.Height);
                        }
                    }
                    else
                    {
                        // Each row's height comes from measuring its own text with the channel
                        // font.
                        var size = GetTextSize(text, pieChart.ChannelFontInfo);
                        // Heights of 10 or less become 11 so the marker size h - 10 stays at least
                        // 1. For example, a measured 9.5 gives h = 11 and a 1x1 marker, while 20.4
                        // gives h = 20 after Convert.ToInt32.
                        var h = size.Height <= 10 ? 11 : Convert.ToInt32(size.Height);
                        // The marker is a circle with side h - 10, inset 5 from the row's left and
                        // top edges. Since 5 + (h - 10) + 5 = h, it is vertically centered in the
                        // row.
                        var rectChannel = new Rect(rt.Left + pieChart.PointX + 5,
                            rt.Top + pieChart.PointY + height + 5, h - 10, h - 10);
                        // The marker color follows the same rule as GetBarPrm. Because index
                        // counts channel rows from 0, legend row i gets the same color as sector
                        // i.
                        var param =
                            PropertiesParser.Parse(new Ellipse
                            {
                                UseFill = true,
                                Width = h - 10,
                                Height = h - 10,
                                ForegroundFillColor =
                                    pieChart.ChannelColorTempList != null &&
                                    pieChart.ChannelColorTempList.Count > index
                                        ? ConvertColorFromString(pieChart.ChannelColorTempList[index])
                                        : DefaultColorList[index % DefaultColorList.Length],
                                BackgroundFillColor =
                                    pieChart.ChannelColorTempList != null &&
                                    pieChart.ChannelColorTempList.Count > index
                                        ? ConvertColorFromString(pieChart.ChannelColorTempList[index])
                                        : DefaultColorList[index % DefaultColorList.Length],
                                EllipseType = EllipseType.Circle
                            }, pieChart.ColorBits);
                        // The marker is drawn before its label, into the same buffer as the text.
                        DrawEllipse.FGLDrawEllipse(rectChannel, param, dsp);
                        // The label starts h + 5 to the right of PointX, past the marker. For
                        // example, with h = 20 the marker spans PointX+5 to PointX+15 and the text
                        // starts at PointX+25. The width is clamped to 1.
                        var width = rt.Width - pieChart.PointX - h - 5;
                        if (width <= 0)
                        {
                            width = 1;
                        }
                        var rect = new Rect(rt.Left + pieChart.PointX + h + 5, rt.Top + pieChart.PointY + height, width,
                            h);
                        DrawText(text, pieChart.ChannelFontInfo, rect, dsp, pieChart.ColorBits);
                        // The next row is stacked directly below this one. index advances only for
                        // channel rows, never for the title.
                        height += h;
                        index++;
                    }
                }
            });  
        }
        #endregion

        #region Get location data
        /// <summary>
        /// Get location data
        /// </summary>
        /// <param name="pieChart">Pie chart</param>
        /// <param name="channelIndex">Current channel</param>
        /// <returns></returns>
        private int[] GetPos(PieChart pieChart, int channelIndex, int gap, int step)
        {
            // pos[0] and pos[1] are start and end offsets in degrees measured from the start of
            // the span. The bar parameters carry StartAngle and EndAngle separately in _arc.
            var pos = new int[2];
            switch (pieChart.SectorDirection)
            {
                case BarSectorDirection.Clockwise:
                    // Clockwise channel i covers [i*step, (i+1)*step], and the last channel ends
                    // at gap. For example, a gap of 100 with 3 channels gives [0,33], [33,66] and
                    // [66,100].
                    pos[0] = channelIndex * step;
                    if (pieChart.ChannelNum == channelIndex + 1)
                    {
                        pos[1] = gap;
                    }
                    else
                    {
                        pos[1] = pos[0] + step;
                    }
                    break;
                case BarSectorDirection.Anticlockwise:
                    // Anticlockwise fills from the far end of the gap back toward 0. Channel 0 takes the
                    // top step, and the last channel is pinned to start at 0 so it absorbs the
                    // remainder.
                    pos[1] = gap - channelIndex * step;
                    // For example, a gap of 100 with 3 channels gives [67,100], [34,67] and
                    // [0,34].
                    if (pieChart.ChannelNum == channelIndex + 1)
                    {
                        pos[0] = 0;
                    }
                    else
                    {
                        pos[0] = pos[1] - step;
                    }
                    break;
                default:
                    // An unknown direction value stops rendering with this exception.
                    throw new ArgumentOutOfRangeException();
            }
            // An empty range occurs when step is 0 because gap is smaller than ChannelNum, and it
            // is widened by 360. For example, a gap of 3 with 4 clockwise channels gives channel 0
            // the range [0,360].
            if (pos[0] >= pos[1])
            {
                pos[1] += 360;
            }
            return pos;
        }
        #endregion

        #region Get bar data
        /// <summary>
        /// Get bar data
        /// </summary>
        /// <param name="pieChart">Pie chart</param>
        /// <param name="channelIndex">Current channel</param>
        /// <returns></returns>
        private BarPrm GetBarPrm(PieChart pieChart, int channelIndex)
        {
            // The square uses the shorter side minus 20, leaving a 10-unit margin on each side.
            // For example, 200x150 gives 130, placed at (10,10). Sides of 20 or less clamp to 1.
            var size = (pieChart.ActualWidth > pieChart.ActualHeight ? pieChart.ActualHeight : pieChart.ActualWidth) - 20;

            if (size <= 0)
            {
                size = 1;
            }

            // Every channel gets the same square, arc, scale and frame pen. Only the fill color
            // differs between channels.
            var prm = new BarPrm
            {
                _rt = new TRect(10, 10, size, size),
                _arc = new TArc(pieChart.StartAngle, pieChart.EndAngle),
                _scale = Convert.ToInt32(pieChart.SecterWidth),
                _frm = new TPen(DashStyleType.Solid.ToFlag(), 1,
                    ConvertColorFromString(pieChart.BorderColor), pieChart.ColorBits)
            };

            // The fill uses the ChannelColorTempList entry for this index when one exists.
            // Otherwise DefaultColorList wraps modulo its 16 entries, so index 17 uses entry 1.
            var brush = new FsBrush
            {
                UseBrush = true,
                Backround = pieChart.ChannelColorTempList != null && pieChart.ChannelColorTempList.Count > channelIndex
                    ? ConvertColorFromString(pieChart.ChannelColorTempList[channelIndex])
                    : DefaultColorList[channelIndex % DefaultColorList.Length]
            };
            // The brush is converted to the drawing routines' brush type at the control's
            // ColorBits depth.
            prm._bar = MediaHelper.GetTBrushFromFsBrush(brush, pieChart.ColorBits);
            //Shape
            prm.SetBarShape(BarShape.Fan);
            //Direction
            prm.SetSectorDirection(pieChart.SectorDirection);
            // Shape and direction are always set, while the border color is applied only when
            // IsBorder is true.
            if (pieChart.IsBorder)
            {
                prm.UseBorderColor();
            }
            return prm;
        }
        #endregion

        #region Color conversion
        /// <summary>
        /// This is the fallback palette shared by the sectors and the legend markers, indexed
        /// modulo its length.
        /// </summary>
        private static readonly Color[] DefaultColorList = new[]
                    {
                        Color.FromRgb((byte) 0x36, (byte) 0x85, (byte) 0xFE),
                        Color.FromRgb((byte) 0x26, (byte) 0xCC, (byte) 0xD8),
                        Color.FromRgb((byte) 0x50, (byte) 0xC4, (byte) 0x8F),
                        Color.FromRgb((byte) 0x99, (byte) 0x77, (byte) 0xEF),
                        Color.FromRgb((byte) 0xF5, (byte) 0x61, (byte) 0x6F),
                        Color.FromRgb((byte) 0xF7, (byte) 0xB1, (byte) 0x3F),
                        Color.FromRgb((byte) 0xF9, (byte) 0xE2, (byte) 0x64),
                        Color.FromRgb((byte) 0xF4, (byte) 0x7A, (byte) 0x75),
                        Color.FromRgb((byte) 0x00, (byte) 0x9D, (byte) 0xB2),
                        Color.FromRgb((byte) 0x02, (byte) 0x4B, (byte) 0x51),
                        Color.FromRgb((byte) 0x07, (byte) 0x80, (byte) 0xCF),
                        Color.FromRgb((byte) 0x76, (byte) 0x50, (byte) 0x05),
                        Color.FromRgb((byte) 0xBF, (byte) 0x19, (byte) 0xFF),
                        Color.FromRgb((byte) 0x43, (byte) 0x3E, (byte) 0x7C),
                        Color.FromRgb((byte) 0xD5, (byte) 0xD6, (byte) 0xD8),
                        Color.FromRgb((byte) 0x00, (byte) 0x00, (byte) 0x00)
                    };
        /// <summary>
        /// Color conversion (string to Color)
        /// </summary>
        /// <param name="colorStr"></param>
        /// <returns></returns>
        private Color ConvertColorFromString(string colorStr)
        {
            Color color;

            // Null, empty or whitespace input skips parsing and returns the fixed RGB color in the
            // else branch.
            if (!string.IsNullOrWhiteSpace(colorStr))
            {
                colorStr = colorStr.Trim();
                if (colorStr.StartsWith("#"))
                {
                    colorStr = colorStr.Substring(1);
                }
                // Every channel starts at 255. Any length other than 3, 4, 6 or 8 therefore yields
                // opaque white, and the 3- and 6-digit forms keep alpha at 255.
                byte a = 255, r = 255, g = 255, b = 255;
                switch (colorStr.Length)
                {
                    //#RGB
                    case 3:
                        // The short forms double each digit, so "F80" gives FF, 88, 00.
                        r = Convert.ToByte((colorStr.Substring(0, 1) + colorStr.Substring(0, 1)), 16);
                        g = Convert.ToByte((colorStr.Substring(1, 1) + colorStr.Substring(1, 1)), 16);
                        b = Convert.ToByte((colorStr.Substring(2, 1) + colorStr.Substring(2, 1)), 16);
                        break;
                    //#ARGB
                    case 4:
                        a = Convert.ToByte((colorStr.Substring(0, 1) + colorStr.Substring(0, 1)), 16);
                        r = Convert.ToByte((colorStr.Substring(1, 1) + colorStr.Substring(1, 1)), 16);
                        g = Convert.ToByte((colorStr.Substring(2, 1) + colorStr.Substring(2, 1)), 16);
                        b = Convert.ToByte((colorStr.Substring(3, 1) + colorStr.Substring(3, 1)), 16);
                        break;
                    //#RRGGBB
                    case 6:
                        // A non-hex digit makes Convert.ToByte throw FormatException. That
                        // exception propagates out of this method to whichever render step
                        // requested the color.
                        r = Convert.ToByte((colorStr.Substring(0, 2)), 16);
                        g = Convert.ToByte((colorStr.Substring(2, 2)), 16);
                        b = Convert.ToByte((colorStr.Substring(4, 2)), 16);
                        break;
                    //#AARRGGBB
                    case 8:
                        a = Convert.ToByte((colorStr.Substring(0, 2)), 16);
                        r = Convert.ToByte((colorStr.Substring(2, 2)), 16);
                        g = Convert.ToByte((colorStr.Substring(4, 2)), 16);
                        b = Convert.ToByte((colorStr.Substring(6, 2)), 16);
                        break;
                }
                color = Color.FromArgb(a, r, g, b);
            }
            else
            {
                color = Color.FromRgb(213, 214, 216);
            }

            return color;
        }
        #endregion

        #region Draw text
        /// <summary>
        /// Draw text
        /// </summary>
        /// <param name="text"></param>
        /// <param name="rt"></param>
        /// <param name="dsp"></param>
        private void DrawText(string text, FontParameter font, Rect rt, DspBuf dsp, int colorBit)
        {
            // When TextHelper.ContainsMirrorTexts is false, the text is drawn by
            // TextHelper.DrawText. Otherwise DrawArbicText draws it, and only that path uses
            // colorBit.
            if (!TextHelper.ContainsMirrorTexts(text))
            {
                TextHelper.DrawText(text, font, rt, dsp);
                return;
            }
            DrawArbicText(text, font, rt, dsp, colorBit);
        }
        #endregion

        #region Get the Text Size
        private Size GetTextSize(string text, FontParameter font)
        {
            // This uses the same split as DrawText, so each text is measured along the same path
            // it is drawn with.
            if (!TextHelper.ContainsMirrorTexts(text))
            {
                return TextHelper.GetTextSize(text, font);
            }
            // Text on the other path is measured through FormattedText and rounded up. For
            // example, 12.3 x 15.01 becomes 13 x 16, so the legend rectangles are never smaller
            // than the text.
            var size = font.GetFormattedText(text);
            return new Size(Math.Ceiling(size.Width), Math.Ceiling(size.Height));
        }
        #endregion
        #endregion
        #endregion
    }
}
