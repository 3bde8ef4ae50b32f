/*
 * Edits a PieChartBackgroundAndBorderInfo model: texture choice, an image loaded from a file or
 * from the project's graph library, and gradient settings shown through four preview controls. The
 * constructor prepares the collections and assigns Model, and OnViewOpened then builds the
 * previews, so the public gradient methods depend on the view having opened first. The two preview
 * brushes are shared by every preview, so a colour change repaints all of them at once.
 * GradientSelIndex converts between a preview position from 0 to 3 and the model's GradientMode,
 * and the meaning of each position depends on whether the orientation is CornerRadiation.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Torvoto.Controls;
using FenviDor.Components.Converter;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Window;
using FenviDor.View;
using ICSharpCode.Core;
using Microsoft.Win32;
using ColorConverter = System.Windows.Media.ColorConverter;
using GradientType = FenviDor.GraphicsDesigner.Presentation.Media.GradientType;
using ControlGradientType = Torvoto.Controls.GradientType;

namespace FenviDor.Components.Parts.PieChartPart
{
    public class PieChartBackgroundAndBorderViewModel : ScreenBase<PieChartBackgroundAndBorderInfo>
    {
        /// <summary>
        /// The four preview controls stay null until InitGradientItems creates them.
        /// GradientDirectionChanged dereferences them, so it cannot run before then.
        /// </summary>
        GradientControl _Ga;
        GradientControl _Gb;
        GradientControl _Gc;
        GradientControl _Gd;
        /// <summary>
        /// Every preview's Background and Foreground point at one of these two brush instances.
        /// Changing a brush's Color therefore updates each preview that uses it without reassigning
        /// anything.
        /// </summary>
        private SolidColorBrush OradientForegroundBrush;
        private SolidColorBrush OradientBackgroundBrush;

        public TextureCollection Textures { get; set; }
        public GradientOrientationCollection Gradients { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<GradientControl> GradientItems { get; set; }

        /// <summary>
        /// Reading returns the position of Model.GradientMode within the current orientation's set
        /// of four modes. A mode from the other set falls through to 0; for example, CornerTopRight
        /// while the orientation is Horizontal reads as 0.
        /// </summary>
        public int GradientSelIndex
        {
            get
            {
                if (Model.GradientOrientation == GradientOrientationType.CornerRadiation)
                {
                    switch (Model.GradientMode)
                    {
                        case GradientType.CornerTopLeft:
                            return 0;
                        case GradientType.CornerTopRight:
                            return 1;
                        case GradientType.CornerBottomLeft:
                            return 2;
                        case GradientType.CornerBottomRight:
                            return 3;
                    }
                }
                else
                {
                    switch (Model.GradientMode)
                    {
                        case GradientType.BackgroundToForeground:
                            return 0;
                        case GradientType.ForegroundToBackground:
                            return 1;
                        case GradientType.BackgroundEnds:
                            return 2;
                        case GradientType.ForegroundEnds:
                            return 3;
                    }
                }
                return 0;
            }
            // Only 0 to 3 change the mode. Any other value leaves GradientMode as it was but still
            // raises the change notification, so the bound view re-reads the getter.
            set
            {
                if (Model.GradientOrientation == GradientOrientationType.CornerRadiation)
                {
                    switch (value)
                    {
                        case 0:
                            Model.GradientMode = GradientType.CornerTopLeft;
                            break;
                        case 1:
                            Model.GradientMode = GradientType.CornerTopRight;
                            break;
                        case 2:
                            Model.GradientMode = GradientType.CornerBottomLeft;
                            break;
                        case 3:
                            Model.GradientMode = GradientType.CornerBottomRight;
                            break;
                    }
                }
                else
                {
                    switch (value)
                    {
                        case 0:
                            Model.GradientMode = GradientType.BackgroundToForeground;
                            break;
                        case 1:
                            Model.GradientMode = GradientType.ForegroundToBackground;
                            break;
                        case 2:
                            Model.GradientMode = GradientType.BackgroundEnds;
                            break;
                        case 3:
                            Model.GradientMode = GradientType.ForegroundEnds;
                            break;
                    }
                }
                NotifyOfPropertyChange(() => GradientSelIndex);
            }
        }

        public PieChartBackgroundAndBorderViewModel(PieChartBackgroundAndBorderInfo info)
        {
            // The display name is resolved from a resource key through StringParser, not written
            // as literal text.
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Window.BackgroundAndBorder}");
            Textures = new TextureCollection();
            Gradients = GradientOrientationCollection.Fetch();
            GradientItems = new System.Collections.ObjectModel.ObservableCollection<GradientControl>();
            this.Model = info;
        }
        protected override object CreateView()
        {
            return new PieChartBackgroundAndBorderView();
        }
        /// <summary>
        /// An empty Texture is replaced with the first texture entry, which indexes Textures[0] and
        /// so needs the collection to hold at least one item. InitGradientItems then builds the
        /// previews.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            if (Model.Texture == string.Empty)
                Model.Texture = Textures[0];
            InitGradientItems();
        }

        /// <summary>
        /// The dialog filter joins the extension patterns of every installed image decoder with
        /// semicolons and appends *.SVG. An SVG is converted to PNG, and the converted path
        /// replaces the chosen file name before the model loads it.
        /// </summary>
        public void BrowseImage()
        {
            var importFilter = "图像文件|" + ImageCodecInfo.GetImageDecoders().Select(x => x.FilenameExtension).Aggregate((x, y) => x + ";" + y) + ";*.SVG";
            var dlg = new OpenFileDialog
            {
                Filter = importFilter
            };
            if (dlg.ShowDialog() == true)
            {
                // The name is lower-cased before its extension is compared, so ".SVG" and ".Svg"
                // also take the conversion path.
                if (Path.GetExtension(dlg.FileName.ToLower()) == ".svg")
                {
                    //打开导入svg图标
                    var converter = new SvgImageConverter();
                    dlg.FileName = converter.ToSvgImgConvertFormat(dlg.FileName, System.Drawing.Imaging.ImageFormat.Png);
                }
                Model.SetImageFromFile(dlg.FileName);

                // The SvgImage folder under the configuration directory is deleted recursively
                // only after SetImageFromFile has run, and only if it exists.
                var tmpPath = Path.Combine(PropertyService.ConfigDirectory, "SvgImage");
                if (Directory.Exists(tmpPath))
                {
                    Directory.Delete(tmpPath, true);
                }
            }
        }

        /// <summary>
        /// If there is no current project, no graph library, or no returned graph, the method
        /// returns and the model is left unchanged.
        /// </summary>
        public void BrowseImageLib()
        {
            var curProj = HmiServices.ProjectService.CurrentProject;
            var graphLib = curProj == null ? null : curProj.Services.ProjectGraphLibraryService;
            var graph = graphLib?.ImportOrSelectStatusVector(null);
            if (graph == null) return;
            Model.SetImageFromGraphLib(graph);
        }

        /// <summary>
        /// Each call creates new controls and brushes and adds them to GradientItems. The order
        /// matters: the direction pass assigns the shared brushes and gradient types, then the
        /// mode's integer value goes through the GradientSelIndex setter, then the brush colours
        /// are loaded from the model.
        /// </summary>
        private void InitGradientItems()
        {
            _Ga = new GradientControl();
            _Gb = new GradientControl();
            _Gc = new GradientControl();
            _Gd = new GradientControl();

            OradientForegroundBrush = new SolidColorBrush();
            OradientBackgroundBrush = new SolidColorBrush();


            // Each of the four previews is an 80 by 80 square.
            _Ga.Width = _Ga.Height = _Gb.Width = _Gb.Height = _Gc.Width = _Gc.Height = _Gd.Width = _Gd.Height = 80.0;

            GradientItems.Add(_Ga);
            GradientItems.Add(_Gb);
            GradientItems.Add(_Gc);
            GradientItems.Add(_Gd);

            GradientDirectionChanged();
            // The setter reinterprets the integer under the current orientation. For example, 2
            // becomes CornerBottomLeft under CornerRadiation and BackgroundEnds under any other
            // orientation.
            GradientSelIndex = (int) Model.GradientMode;
            GradientForegroundChanged();
            GradientBackgroundChanged();
        }

        /// <summary>
        /// DiagonalDown offers only two previews, so a selected position of 2 or 3 is reset to 0
        /// before the previews are rebuilt.
        /// </summary>
        public void GradientDirectionChanged()
        {
            if (Model.GradientOrientation == GradientOrientationType.DiagonalDown && GradientSelIndex >= 2)
                GradientSelIndex = 0;

            // Visibility is restored on every call because DiagonalDown collapses the third and
            // fourth previews. Without this step they would stay hidden after switching to another
            // orientation.
            _Gc.Visibility = Visibility.Visible;
            _Gd.Visibility = Visibility.Visible;

            // The default pairing gives the first and third previews background-to-foreground
            // colours and the second and fourth the reverse, matching the non-corner order of
            // GradientSelIndex.
            _Ga.Background = OradientBackgroundBrush;
            _Ga.Foreground = OradientForegroundBrush;
            _Gb.Background = OradientForegroundBrush;
            _Gb.Foreground = OradientBackgroundBrush;
            _Gc.Background = OradientBackgroundBrush;
            _Gc.Foreground = OradientForegroundBrush;
            _Gd.Background = OradientForegroundBrush;
            _Gd.Foreground = OradientBackgroundBrush;

            switch (Model.GradientOrientation)
            {
                case GradientOrientationType.Horizontal:
                    _Ga.GradientType = ControlGradientType.HorizontalSimple;
                    _Gb.GradientType = ControlGradientType.HorizontalSimple;
                    _Gc.GradientType = ControlGradientType.HorizontalSimple;
                    _Gd.GradientType = ControlGradientType.HorizontalSimple;
                    break;
                case GradientOrientationType.Vertical:
                    _Ga.GradientType = ControlGradientType.VerticalSimple;
                    _Gb.GradientType = ControlGradientType.VerticalSimple;
                    _Gc.GradientType = ControlGradientType.VerticalSimple;
                    _Gd.GradientType = ControlGradientType.VerticalSimple;
                    break;
                case GradientOrientationType.OuterCircle:
                    _Ga.GradientType = ControlGradientType.ConcerCircleOut;
                    _Gb.GradientType = ControlGradientType.ConcerCircleOut;
                    _Gc.GradientType = ControlGradientType.ConcerCircleOut;
                    _Gd.GradientType = ControlGradientType.ConcerCircleOut;
                    break;
                case GradientOrientationType.InnerCircle:
                    _Ga.GradientType = ControlGradientType.ConcerCircleIn;
                    _Gb.GradientType = ControlGradientType.ConcerCircleIn;
                    _Gc.GradientType = ControlGradientType.ConcerCircleIn;
                    _Gd.GradientType = ControlGradientType.ConcerCircleIn;
                    break;
                // Each preview here gets its own corner type, in the same top-left, top-right,
                // bottom-left, bottom-right order the GradientSelIndex positions use for corner
                // modes.
                case GradientOrientationType.CornerRadiation:
                    _Ga.Background = OradientForegroundBrush;
                    _Ga.Foreground = OradientBackgroundBrush;
                    _Ga.GradientType = ControlGradientType.LeftTopCornerRadius;
                    _Gb.GradientType = ControlGradientType.RightTopCornerRadius;
                    _Gc.Background = OradientForegroundBrush;
                    _Gc.Foreground = OradientBackgroundBrush;
                    _Gc.GradientType = ControlGradientType.LeftBottomCornerRadius;
                    _Gd.Background = OradientBackgroundBrush;
                    _Gd.Background = OradientForegroundBrush;
                    _Gd.GradientType = ControlGradientType.RightBottomCornerRadius;
                    break;
                // Both visible previews end with the top-left-to-bottom-right type, and only two
                // stay visible, matching the two positions this orientation allows.
                case GradientOrientationType.DiagonalDown:
                    _Ga.GradientType = ControlGradientType.ConcerCircleOut;
                    _Gb.GradientType = ControlGradientType.ConcerCircleOut;
                    _Ga.GradientType = ControlGradientType.LeftTopToRightBottomSimple;
                    _Gb.GradientType = ControlGradientType.LeftTopToRightBottomSimple;
                    _Gc.Visibility = Visibility.Collapsed;
                    _Gd.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// The model's colour string is parsed into a Color, so hex forms such as "#FFFF0000" and
        /// named colours are accepted. An unparsable string throws before the brush changes.
        /// </summary>
        public void GradientForegroundChanged()
        {
            OradientForegroundBrush.Color = (Color)ColorConverter.ConvertFromString(this.Model.ForegroundColor);
        }

        public void GradientBackgroundChanged()
        {
            // Because the previews share this brush, setting its Color immediately recolours each
            // preview that uses it.
            OradientBackgroundBrush.Color = (Color)ColorConverter.ConvertFromString(this.Model.BackgroundColor);
        }


    }
}
