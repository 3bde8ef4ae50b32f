/*
 * Backs a WPF dialog that creates or edits an HMI window definition (`HMIWindowInfo`): its
 * properties, background fill, title, action list, timers and data transmission items. Each
 * constructor builds or receives the model and then calls `InitWindow`, which fills the lookup
 * collections, subscribes to the model and wires four shared gradient preview controls to two
 * brushes. List editing opens child dialogs through Caliburn's `IWindowManager` and adds an item
 * only when that dialog returns true. `OK` removes click actions from non-popup windows and shifts
 * the IDs of clashing windows for custom IDs, then saves and closes. `Locate` selects the matching
 * tab and forwards any remaining location frames to the child view model it opens.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Csla.Xaml;
using Torvoto.Annotations;
using Torvoto.Controls;
using Torvoto.Obdetor.Commons.Windows.Commands;
using FenviDor.Asynchronous;
using FenviDor.Components;
using FenviDor.Components.Converter;
using FenviDor.Components.Parts.DataTransmissionPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Graphic;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using Microsoft.Win32;
using Csla.Core;
using Csla;
using System.Threading.Tasks;
using System.Threading;
using FenviDor.Models.HMI;
using FsMessageService = Torvoto.Presentation.Services.MessageService;
using StringParser = ICSharpCode.Core.StringParser;
using IoC = Caliburn.Micro.IoC;
using IWindowManager = Caliburn.Micro.IWindowManager;
using GradientType = FenviDor.GraphicsDesigner.Presentation.Media.GradientType;
using ControlGradientType = Torvoto.Controls.GradientType;
using HMIWindowNameCollection = FenviDor.Components.DataSource.HMIWindowsNameCollection;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// Dialog view model over `HMIWindowInfo`. The base `DialogScreenBase` exposes the edited
    /// object as `Model`, and every member below reads or writes through it.
    /// </summary>
    public class CreateWindowViewModel : DialogScreenBase<HMIWindowInfo>
    {
        /// <summary>
        /// Resource strings are resolved once per type through `StringParser` from their
        /// `${res:...}` keys, not on every prompt.
        /// </summary>
        private static readonly string RemoveItemMessage = StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.RemoveItemMessage}");
        private static readonly string RemoveItemCaptionMessage = StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.RemoveItemCaptionMessage}");
        private static readonly string ClearItemsMessage = StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.ClearItemsMessage}");
        private static readonly string ClearItemsCaptionMessage = StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.ClearItemsCaptionMessage}");

        /// <summary>
        /// Backing field for the index of the dialog's selected tab. `Locate` sets it to 0 to 4 to
        /// bring a tab forward.
        /// </summary>
        private int _tabSelectedIndex;

        [NotNull]
        public Dictionary<HMIWindowEffectType, string> EffectCollection
        {
            // The data source is fetched again on every read, because nothing here caches it.
            get { return HMIWindowEffctNameValuePairCollection.GetDataSource(); }
        }

        public int TabSelectedIndex
        {
            get { return _tabSelectedIndex; }
            set
            {
                // Raises the change notification even when the value is unchanged, so a bound tab
                // control is always told to re-read.
                _tabSelectedIndex = value;
                NotifyOfPropertyChange(() => TabSelectedIndex);
            }
        }

        /// <summary>
        /// The four gradient preview controls built in `InitWindow`. They live in `GradientItems`
        /// in this order, and `GradientDirectionChanged` restyles them in place.
        /// </summary>
        private GradientControl _Ga, _Gb, _Gc, _Gd;
        private bool _isUserDefineDescription = false;
        private HMIWindowAction _selectedAction;

        /// <summary>
        /// Window types offered in the type selector. The default constructor fetches with false
        /// and the other two with true.
        /// </summary>
        public HMIWindowTypeCollection HMIWindowTypes { get; set; }

        /// <summary>
        /// Numeric user levels copied from the current project's HMI configuration. The list stays
        /// empty when no project is open.
        /// </summary>
        public System.Collections.Generic.List<Int32> UserLevels { get; set; }

        public int HMIWidth { get; set; }

        public int HMIHeight { get; set; }

        /// <summary>
        /// Basic windows offered as cascade targets. `InitWindow` leaves out the edited window
        /// itself, but the cascade-create methods refill it with no filter.
        /// </summary>
        public IEnumerable<Csla.NameValueListBase<System.Guid, string>.NameValuePair> BasicWins { get; set; }

        public HMIWindowOpacityCollection Opacitys { get; set; }

        public GradientOrientationCollection Gradients { get; set; }

        public TextureCollection Textures { get; set; }

        /// <summary>
        /// Shared brush instance whose `Color` is updated in place, so every preview that
        /// references it repaints without reassignment.
        /// </summary>
        public SolidColorBrush OradientForegroundBrush { get; set; }

        public SolidColorBrush OradientBackgroundBrush { get; set; }

        /// <summary>
        /// The four preview controls bound to the gradient selector. The selector index that
        /// matches a preview is exposed as `GradientSelIndex`.
        /// </summary>
        public ObservableCollection<GradientControl> GradientItems { get; set; }

        public int GradientSelIndex
        {
            get
            {
                // The round (center radiation) orientation and all other orientations share the four preview slots 0
                // to 3, but each maps them to a different set of gradient modes. A mode outside
                // the set for the current orientation reads as 0.
                if (Model.WindowBackground.GradientOrientation == GradientOrientationType.CenterRadiation)
                {
                    // Both orientation branches map the current mode to an index with the same
                    // table, for example `BackgroundEnds` to 2. Any other mode falls through to 0.
                    switch (Model.WindowBackground.GradientMode)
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
                else
                {
                    switch (Model.WindowBackground.GradientMode)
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
            // Only the values 0 to 3 change `GradientMode`. Any other value leaves the mode as it
            // was, but the change notification below is still raised.
            set
            {
                if (Model.WindowBackground.GradientOrientation == GradientOrientationType.CenterRadiation)
                {
                    switch (value)
                    {
                        case 0:
                            Model.WindowBackground.GradientMode = GradientType.BackgroundToForeground;
                            break;

                        case 1:
                            Model.WindowBackground.GradientMode = GradientType.ForegroundToBackground;
                            break;

                        case 2:
                            Model.WindowBackground.GradientMode = GradientType.BackgroundEnds;
                            break;

                        case 3:
                            Model.WindowBackground.GradientMode = GradientType.ForegroundEnds;
                            break;
                    }
                }
                else
                {
                    switch (value)
                    {
                        case 0:
                            Model.WindowBackground.GradientMode = GradientType.BackgroundToForeground;
                            break;

                        case 1:
                            Model.WindowBackground.GradientMode = GradientType.ForegroundToBackground;
                            break;

                        case 2:
                            Model.WindowBackground.GradientMode = GradientType.BackgroundEnds;
                            break;

                        case 3:
                            Model.WindowBackground.GradientMode = GradientType.ForegroundEnds;
                            break;
                    }
                }

                // Raised after every set, including out-of-range values, so the selector re-reads
                // the mapped index from the getter.
                NotifyOfPropertyChange(() => GradientSelIndex);
            }
        }

        /// <summary>
        /// Whether the window type selector can be used. Only the parameterless constructor sets it
        /// to true.
        /// </summary>
        public bool WinTypeEnable { get; set; }

        /// <summary>
        /// Set false only by the edit constructor. The two create constructors leave it at its
        /// default of false.
        /// </summary>
        public bool IdTypeEnable { get; set; }

        /// <summary>
        /// Plain notifying flag. Nothing in this class reads it except the getter.
        /// </summary>
        public bool IsUserDefineDescription
        {
            get { return _isUserDefineDescription; }
            set
            {
                _isUserDefineDescription = value;
                NotifyOfPropertyChange("IsUserDefineDescription");
            }
        }

        /// <summary>
        /// Action currently selected in the action list. It drives the can-execute checks of the
        /// delete and edit commands, and `MoveUp`/`MoveDown` reselect the moved item through it.
        /// </summary>
        public HMIWindowAction SelectedAction
        {
            get { return _selectedAction; }
            set
            {
                _selectedAction = value;
                NotifyOfPropertyChange("SelectedAction");
            }
        }

        private ICommand selectImageCommand;

        public ICommand SelectImageCommand
        {
            // Each read returns a command that runs `BrowseImage` on the window background.
            get { return selectImageCommand ?? (new DelegateCommand(BrowseImage)); }
        }

        private ICommand selectImageFromGraphLibCommand;
        public ICommand SelectImageFromGraphLibCommand
        {
            // Created on first read and then kept in the field, so later reads return the same
            // command instance.
            get { return selectImageFromGraphLibCommand ?? (selectImageFromGraphLibCommand = new DelegateCommand(BrowseImageLib)); }
        }

        private void BrowseImageLib()
        {
            // With no current project the null-conditional chain yields null, and the method does
            // nothing.
            var svgImage = HmiServices.ProjectService.CurrentProject?.Services.ProjectGraphLibraryService.ImportOrSelectStatusVector();
            if (svgImage != null)
            {
                Model.WindowBackground.SetImageFromGraphLib(svgImage);
            }
        }

        private void BrowseImage()
        {
            // The filter label is followed by the extensions of every GDI+ image decoder
            // installed, joined with ";", with ";*.SVG" appended at the end.
            var dialog = new OpenFileDialog()
            {
                Filter = "图像文件|"
                         + ImageCodecInfo.GetImageDecoders().Select(x => x.FilenameExtension)
                             .Aggregate((x, y) => x + ";" + y) + ";*.SVG"
            };

            // `ShowDialog` returns a nullable bool, so only an explicit true continues. Cancel and
            // close both leave the background unchanged.
            if (dialog.ShowDialog() == true)
            {
                var isSvg2BitmapFile = false; //记录图片是否是svg图片显示到位图的，这种情况需要删除更新后的图片文件
                // The file name is lower-cased first, so ".SVG" and ".svg" both take the
                // conversion path.
                if (Path.GetExtension(dialog.FileName.ToLower()) == ".svg")
                {
                    //svg格式转bitmap格式
                    var converter = new SvgImageConverter();
                    // The SVG is rendered to PNG and the dialog's file name is replaced with the
                    // path of the converted file, which the next step loads.
                    dialog.FileName = converter.ToSvgImgConvertFormat(dialog.FileName, ImageFormat.Png);
                    isSvg2BitmapFile = true;
                }

                // Runs with either the original bitmap path or the converted PNG path.
                Model.WindowBackground.SetImageFromFile(dialog.FileName);

                if (isSvg2BitmapFile)
                {
                    // The whole "SvgImage" folder under the configuration directory is deleted
                    // recursively, not only the file just converted, and only after
                    // `SetImageFromFile` has already read the converted path.
                    var path = Path.Combine(ICSharpCode.Core.PropertyService.ConfigDirectory, "SvgImage");
                    if (Directory.Exists(path))
                    {
                        Directory.Delete(path, true);
                    }
                }
            }
        }

        /// <summary>
        /// Bound flag for changing the ID mode. Only the edit constructor clears it.
        /// </summary>
        public bool CanChangeIdType
        {
            get { return canChangeIdType; }
            set
            {
                canChangeIdType = value;
                NotifyOfPropertyChange(() => CanChangeIdType);
            }
        }

        /// <summary>
        /// Defaults to true, so both create constructors allow the ID mode to change.
        /// </summary>
        private bool canChangeIdType = true;

        /// <summary>
        /// Creates a new basic window. Its ID is the value from GetMaxWindowId, and the default
        /// name is built from that ID. The window type can still be changed in this dialog.
        /// </summary>
        public CreateWindowViewModel()
            : base(null, true, true, true)
        {
            // `HMIWindowTypes` is filled before `Model` exists, which works because `InitWindow`,
            // the first step that uses `Model`, runs later.
            HMIWindowTypes = HMIWindowTypeCollection.Fetch(false);

            // `GetMaxWindowId` is called twice: once to build the default description and once for
            // the ID itself. Both calls must return the same number for the name and ID to match.
            Model = HMIWindowInfo.CreateAsChild(
                WindowType.Basic,
                HmiWindowHelper.GetDefaultDescription(WindowType.Basic, HMIWindowService.GetMaxWindowId(WindowType.Basic)),
                HMIWindowService.GetMaxWindowId(WindowType.Basic),
                HMIWindowService.GetConfigDir(WindowType.Basic));


            // `InitWindow` reads `Model.UniqueId` and subscribes to `Model`, so it must run after
            // `Model` is assigned.
            InitWindow();

            // New windows start with the Vacant ID pattern, and `OK` always sets `Inserted` before
            // saving.
            Model.IdPattern = HMIWindowIdPattern.Vacant;

            WinTypeEnable = true;

            // Only the two create constructors subscribe the background handler that keeps the
            // image description in step with the fill mode. The edit constructor does not.
            ModelBackgroundChange();

            DisplayName = StringParser.Parse("${res:FenviDor.HMI.Window.NewWindows.Display}");
        }

        /// <summary>
        /// Creates a window of a fixed type. The type selector is disabled, and the ID and
        /// description come from that type's maximum window ID.
        /// </summary>
        public CreateWindowViewModel(WindowType type)
            : base(null, true, true, true)
        {
            Model = HMIWindowInfo.CreateAsChild(
                type,
                HmiWindowHelper.GetDefaultDescription(type, HMIWindowService.GetMaxWindowId(type)),
                HMIWindowService.GetMaxWindowId(type),
                     HMIWindowService.GetConfigDir(type));

            // The type collection is fetched after the model here, the reverse of the
            // parameterless constructor. Neither order matters until `InitWindow` runs.
            HMIWindowTypes = HMIWindowTypeCollection.Fetch(true);

            InitWindow();

            WinTypeEnable = false;

            Model.IdPattern = HMIWindowIdPattern.Vacant;

            ModelBackgroundChange();

            DisplayName = StringParser.Parse("${res:FenviDor.HMI.Window.NewWindows.Display}");


        }

        /// <summary>
        /// Edits an existing window. The type and ID cannot be changed.
        /// </summary>
        public CreateWindowViewModel(HMIWindowInfo info)
            : base(info, true, true, true)
        {
            // The existing info is handed to the base class, which is expected to expose it as
            // `Model` before `InitWindow` reads it.
            HMIWindowTypes = HMIWindowTypeCollection.Fetch(true);

            InitWindow();

            //ID和窗口类型不能改变
            WinTypeEnable = false;
            // Redundant with its default value, but it states the rule that an edited window keeps
            // its ID.
            IdTypeEnable = false;

            DisplayName = StringParser.Parse("${res:FenviDor.HMI.Window.ModifyWindows.Display}");

            // Raises a notification, unlike the plain `IdTypeEnable` assignment above.
            CanChangeIdType = false;
        }

        /// <summary>
        /// Subscribes only. No matching unsubscribe for this handler appears in `OnViewClosed`.
        /// </summary>
        private void ModelBackgroundChange()
        {
            Model.WindowBackground.PropertyChanged += WindowBackground_PropertyChanged;
        }

        /// <summary>
        /// Keeps `ImageDescription` and its saved copy `OldImageDescribe` in step as the fill mode
        /// moves to or from Image.
        /// </summary>
        private void WindowBackground_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BackgroundFillMode")
            {
                // Switching to Image restores a saved description when the current one is empty.
                // Otherwise the current description is saved.
                if (Model.WindowBackground.BackgroundFillMode == BackgroundFillType.Image)
                {
                    if (string.IsNullOrEmpty(Model.WindowBackground.ImageDescription))
                    {
                        Model.WindowBackground.ImageDescription = Model.WindowBackground.OldImageDescribe;
                    }
                    else
                    {
                        Model.WindowBackground.OldImageDescribe = Model.WindowBackground.ImageDescription;
                    }
                }
                else
                {
                    // Leaving Image saves any non-empty description and then blanks it. For
                    // example, "logo" leaving Image becomes `OldImageDescribe` = "logo" and
                    // `ImageDescription` = "", and switching back restores "logo".
                    if (!string.IsNullOrEmpty(Model.WindowBackground.ImageDescription))
                    {
                        Model.WindowBackground.OldImageDescribe = Model.WindowBackground.ImageDescription;
                    }

                    Model.WindowBackground.ImageDescription = string.Empty;
                }
            }
        }

        /// <summary>
        /// After the view loads, the hosting window is made non-resizable.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // Casts the view's parent to a WPF `Window`, so the view is expected to be hosted
            // directly by a window. Any other parent would throw here.
            var dialog = (System.Windows.Window)(((FrameworkElement)view).Parent);
            dialog.ResizeMode = ResizeMode.NoResize;
        }

        /// <summary>
        /// Shared setup for all three constructors. It fills the option collections, hooks model
        /// changes and builds the gradient previews.
        /// </summary>
        private void InitWindow()
        {
            // A new list on every call, so levels are never duplicated across calls.
            UserLevels = new List<Int32>();

            #region 不透明度
            Opacitys = HMIWindowOpacityCollection.Fetch();
            #endregion

            //from HMIConfigurationSetting
            if (FsProjectService.CurrentProject != null)
            {
                // User levels are copied in the order the project configuration lists them.
                foreach (var item in FsProjectService.CurrentProject.HMIConfigInfo.UserLevelConfigInfo.UserLevelInfos)
                {
                    UserLevels.Add(item.Level);
                }
            }

            // `Where` is deferred, so the filter runs each time the bound list is enumerated, and
            // it always leaves out the window being edited by its `UniqueId`.
            BasicWins = HMIWindowNameCollection.Fetch().Where(t => t.Key != Model.UniqueId);

            // Every model property change re-raises `CanOK` through `Model_PropertyChanged`.
            Model.PropertyChanged += Model_PropertyChanged;

            HMIHeight = HMIWindowInfo.GetHMIHeight();
            HMIWidth = HMIWindowInfo.GetHMIWidth();

            #region 渐变
            Gradients = GradientOrientationCollection.Fetch();
            // Runs the CSLA rules without the flag, so broken rules are in place before the view
            // first queries validity.
            Model.CheckRules(false);
            #endregion
            #region 纹理控件
            Textures = new TextureCollection();
            // Only an exact empty string is replaced with the first texture. A null texture is
            // left as it is.
            if (Model.WindowBackground.Texture == string.Empty)
            {
                Model.WindowBackground.Texture = Textures[0];
            }
            #endregion

            // Four 80 by 80 previews are created and added in order a, b, c, d. That order matches
            // indices 0 to 3 of `GradientSelIndex`.
            GradientItems = new ObservableCollection<GradientControl>();
            _Ga = new GradientControl();
            _Gb = new GradientControl();
            _Gc = new GradientControl();
            _Gd = new GradientControl();
            OradientForegroundBrush = new SolidColorBrush();
            OradientBackgroundBrush = new SolidColorBrush();

            // The chained assignment gives all eight width and height properties the same 80.0.
            _Ga.Width = _Ga.Height = _Gb.Width = _Gb.Height = _Gc.Width = _Gc.Height = _Gd.Width = _Gd.Height = 80.0;

            GradientItems.Add(_Ga);
            GradientItems.Add(_Gb);
            GradientItems.Add(_Gc);
            GradientItems.Add(_Gd);

            // The previews are given the brushes before the brushes have colours. The two calls
            // after this set the colours on the same brush instances, and the previews pick them
            // up.
            GradientDirectionChanged();
            // The mode is cast to int and sent back through the setter. Its 0–3 table writes the
            // matching mode and raises the selector notification.
            GradientSelIndex = (int)Model.WindowBackground.GradientMode;
            GradientForegroundChanged();
            GradientBackgroundChanged();
        }

        /// <summary>
        /// Rebuilds the four gradient previews for the current orientation. The Cross45 (corner radiation) orientation
        /// has only two choices, so a selection of 2 or 3 is reset to 0 and the last two previews
        /// are hidden.
        /// </summary>
        public void GradientDirectionChanged()
        {
            // The getter of `GradientSelIndex` is read here, so the check uses the index mapped
            // from the current mode.
            if (Model.WindowBackground.GradientOrientation == GradientOrientationType.CornerRadiation && GradientSelIndex >= 2)
            {
                GradientSelIndex = 0;
            }
            // The last two previews are made visible first, because only the Cross45 (corner radiation) case hides
            // them again.
            _Gc.Visibility = System.Windows.Visibility.Visible;
            // Brushes are reset to a default pairing for every orientation. a and c get
            // background-to-foreground, b and d the reverse, and later cases override only what
            // differs.
            _Gd.Visibility = System.Windows.Visibility.Visible;

            _Ga.Background = OradientBackgroundBrush;
            _Ga.Foreground = OradientForegroundBrush;
            _Gb.Background = OradientForegroundBrush;
            _Gb.Foreground = OradientBackgroundBrush;
            _Gc.Background = OradientBackgroundBrush;
            _Gc.Foreground = OradientForegroundBrush;
            _Gd.Background = OradientForegroundBrush;
            _Gd.Foreground = OradientBackgroundBrush;

            // Each orientation chooses the control gradient types for the four previews. An
            // orientation not listed keeps the types it had before.
            switch (Model.WindowBackground.GradientOrientation)
            {
                case GradientOrientationType.Horizontal:
                    _Ga.GradientType = ControlGradientType.HorizontalUnite;
                    _Gb.GradientType = ControlGradientType.HorizontalUnite;
                    _Gc.GradientType = ControlGradientType.HorizontalTransferred;
                    _Gd.GradientType = ControlGradientType.HorizontalTransferred;
                    break;
                case GradientOrientationType.Vertical:
                    _Ga.GradientType = ControlGradientType.VerticalUnite;
                    _Gb.GradientType = ControlGradientType.VerticalUnite;
                    _Gc.GradientType = ControlGradientType.VerticalTransferred;
                    _Gd.GradientType = ControlGradientType.VerticalTransferred;
                    break;
                case GradientOrientationType.DiagonalUp:
                    _Ga.GradientType = ControlGradientType.DiagonalUnite;
                    _Gb.GradientType = ControlGradientType.DiagonalUnite;
                    _Gc.GradientType = ControlGradientType.DiagonalArc;
                    _Gd.GradientType = ControlGradientType.DiagonalArc;
                    break;
                case GradientOrientationType.DiagonalDown:
                    _Ga.GradientType = ControlGradientType.CrossUnite;
                    _Gb.GradientType = ControlGradientType.CrossUnite;
                    _Gc.GradientType = ControlGradientType.CrossArc;
                    _Gd.GradientType = ControlGradientType.CrossArc;
                    break;
                // Round orientation swaps the brush pairing on a and c and uses four different
                // round styles.
                case GradientOrientationType.CenterRadiation:
                    _Ga.Background = OradientForegroundBrush;
                    _Ga.Foreground = OradientBackgroundBrush;
                    _Ga.GradientType = ControlGradientType.RoundOutside;
                    _Gb.GradientType = ControlGradientType.RoundInside;
                    _Gc.Background = OradientForegroundBrush;
                    _Gc.Foreground = OradientBackgroundBrush;
                    _Gc.GradientType = ControlGradientType.RoundCornerAcross;
                    _Gd.Background = OradientBackgroundBrush;
                    _Gd.Background = OradientForegroundBrush;
                    _Gd.GradientType = ControlGradientType.RoundCornerUp;
                    break;
                // Corner radiation uses only the first two previews. The last two are hidden but
                // stay in `GradientItems`, so indices keep their positions.
                case GradientOrientationType.CornerRadiation:
                    _Ga.GradientType = ControlGradientType.CrossUnite;
                    _Gb.GradientType = ControlGradientType.CrossUnite;
                    _Ga.GradientType = ControlGradientType.Cross45Unite;
                    _Gb.GradientType = ControlGradientType.Cross45Unite;
                    _Gc.Visibility = System.Windows.Visibility.Hidden;
                    _Gd.Visibility = System.Windows.Visibility.Hidden;
                    break;
            }
        }

        public void GradientForegroundChanged()
        {
            // The colour string is parsed by WPF's `ColorConverter` and written into the existing
            // brush, so every preview that holds this brush repaints.
            OradientForegroundBrush.Color = (Color)(ColorConverter.ConvertFromString(Model.WindowBackground.ForegroundColor));
        }

        public void GradientBackgroundChanged()
        {
            OradientBackgroundBrush.Color = (Color)(ColorConverter.ConvertFromString(Model.WindowBackground.BackgroundColor));
        }

        /// <summary>
        /// Any model property change may affect validity, so only the `CanOK` notification is
        /// raised.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => CanOK);
        }

        /// <summary>
        /// The view instance is kept so that `CreateView` and `Locate` share one view and the timer
        /// list can scroll it.
        /// </summary>
        private CreateWindowView _view;

        protected override object CreateView()
        {
            // Reuses the view when `Locate` created it earlier.
            _view = _view ?? new CreateWindowView();

            // Listens for WPF validation errors raised on the Id control. Those errors feed
            // `HasValidationError` and so `CanOK`.
            _view.Id.AddHandler(System.Windows.Controls.Validation.ErrorEvent, new EventHandler<ValidationErrorEventArgs>(OnViewValidationError));

            return _view;
        }

        private void OnViewValidationError(object sender, ValidationErrorEventArgs e)
        {
            // The flag follows the latest event only: Added sets it and Removed clears it.
            HasValidationError = e.Action == ValidationErrorEventAction.Added;
        }

        private bool hasValidationError;
        /// <summary>
        /// Each set re-raises `CanOK`, since a view-level binding error blocks `OK` even when the
        /// model is valid.
        /// </summary>
        protected bool HasValidationError
        {
            get
            {
                return hasValidationError;
            }
            set
            {
                hasValidationError = value;
                NotifyOfPropertyChange(() => CanOK);
            }
        }


        /// <summary>
        /// Entry point bound from the view. It only forwards to `SettingTitle`.
        /// </summary>
        public void PopupTitleSetting()
        {
            SettingTitle();
        }

        public void SettingTitle()
        {
            var winManager = IoC.Get<IWindowManager>();

            // The dialog edits the model's `TitleSettingInfo` directly, with the orientation
            // option hidden.
            var titleVM = new TitleSettingViewModel(Model.TitleSettingInfo)
            {
                OrientationVisibility = Visibility.Hidden
            };

            titleVM.DisplayName = StringParser.Parse("${res:FenviDor.HMI.Window.SetCaption.Display}");

            // The dialog result is not used, so any change already made to the title info stays
            // either way.
            var result = winManager.ShowDialog(titleVM);
        }

        /// <summary>
        /// 确定按钮允许按下条件
        /// </summary>
        public bool CanOK
        {
            // `OK` is enabled only when the background, timers, actions, the model itself and data
            // transmission are all valid under CSLA rules and the Id field has no binding error.
            get
            {
                return Model.WindowBackground.IsValid
                    && Model.TimerList.IsValid
                    && Model.Actions.IsValid
                    && Model.IsSelfValid
                    && Model.DataTransmissionListInfo.IsValid
                    && !HasValidationError;
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        public void OK()
        {
            // With no current project, `projectPath` is null and the disk-space check is skipped.
            var projectPath = (string)HmiServices.ProjectService.CurrentProject?.ProjectInformation.ProjectDirectory;

            // On low disk space nothing is changed or saved, and the dialog stays open.
            if (projectPath != null && !DiskSpaceHelper.CheckDiskSpace(projectPath))
            {
                MessageService.ShowWarning(FenviDor.Services.Fs.StringParser.Parse("${res:InsufficientDiskSpace}"));
                return;
            }

            // Non-popup windows keep no ClickDown or ClickUp actions. Those actions are removed
            // before saving.
            if (!Model.IsPopup)
            {
                // Matches are gathered first, because removing them inside the filtering loop
                // would change `Model.Actions` while it is being enumerated.
                var needDelete = new Collection<HMIWindowAction>();
                foreach (var item in Model.Actions.Where(i =>
                                    i.ActionType == HMIWindowActionType.ClickDown
                                    || i.ActionType == HMIWindowActionType.ClickUp))
                {
                    needDelete.Add(item);
                }
                foreach (var item in needDelete)
                {
                    Model.Actions.Remove(item);
                }
            }

            // With a custom ID, windows that would clash are shifted up before this window takes
            // its ID.
            if (Model.IdPattern == HMIWindowIdPattern.Custom)
            {
                AdjustInsert();

                // After the IDs shift, switches in every open window whose actions switch to or
                // pop up a window refresh their display names, which may show the renumbered IDs.
                var win = HmiServices.ProjectService.CurrentProject.Services.WindowService.GetAllOpenedWindows();
                if (win != null)
                {
                    foreach (var w in win)
                    {
                        if (w != null && w.Graphics != null)
                        {
                            foreach (var gi in w.Graphics)
                            {
                                // Only graphics that are `SwitchInfo` instances are checked. Each
                                // null level is skipped.
                                var si = gi as SwitchInfo;
                                if (si != null
                                    && si.SwitchSettings != null
                                    && si.SwitchSettings.ActionList != null)
                                {
                                    foreach (var act in si.SwitchSettings.ActionList)
                                    {
                                        // `UpdateDisplayName` can run more than once for one
                                        // switch when several of its actions match.
                                        if (act != null && act.Function == SwitchFunctionType.Window)
                                        {
                                            var wo = act as WindowOperSwitchActionData;
                                            if (wo != null)
                                            {
                                                // Only the open-window functions (switch to, pop up) reference a
                                                // target window, so only they need the refresh.
                                                if (wo.FuncType == SwitchWindowFuncType.Switch
                                                    || wo.FuncType == SwitchWindowFuncType.Popup)
                                                {
                                                    si.UpdateDisplayName();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Marked `Inserted` before saving, so every path through `OK` saves with that pattern.
            Model.IdPattern = HMIWindowIdPattern.Inserted;
            Model.SaveToFile();

            // Passing true closes the dialog with a positive result.
            TryClose(true);
        }

        /// <summary>
        /// Frees `Model.Id` by moving each window in the consecutive run starting at that ID up by
        /// one. For example, with IDs 3, 4, 5, 7 and `Model.Id` 3, windows 3, 4 and 5 become 4, 5
        /// and 6, and 7 stays.
        /// </summary>
        private void AdjustInsert()
        {
            var ws = HmiServices.ProjectService.CurrentProject.Services.WindowService;
            // Only windows of the same type as the model are considered, sorted by ID.
            var windows = ws.WindowManager.GetWindows(Model.Type).OrderBy(t => t.Settings.Id).ToList();
            var nextId = Model.Id;

            var matchTable = new List<Tuple<int, IWindowInformation>>();

            // The loop ends at the first free ID, so a gap stops the shifting. If `Model.Id` is
            // free to begin with, no window moves.
            while (true)
            {
                var window = windows.Find(t => t.Settings.Id == nextId);
                if (window == null) break;

                // `++nextId` pairs each found window with its new ID, one above its current ID.
                matchTable.Add(
                    new Tuple<int, IWindowInformation>(++nextId, window));
            }

            // The pairs are applied in ascending order. An opened window is closed and saved
            // before its ID changes.
            foreach (var policy in matchTable)
            {
                var windowGuid = policy.Item2.Settings.UniqueId;
                if (ws.IsWindowOpened(windowGuid))
                {
                    ws.CloseAndSaveWindow(windowGuid, true);
                }

                policy.Item2.Settings.ChangeId(policy.Item1);
            }
        }

        /// <summary>
        /// The first edit of the description switches the model to a custom description and clears
        /// the generated name.
        /// </summary>
        public void DiscriptionChanging()
        {
            // When a custom description is already in use, the name is kept.
            if (!Model.UseCustomDescription)
            {
                Model.UseCustomDescription = true;
                Model.Name = string.Empty;
            }
        }

        public void DiscriptionChanged()
        {
            // Clearing the name entirely switches back to the generated description.
            if (Model.Name == string.Empty)
            {
                Model.UseCustomDescription = false;
            }
        }

        /// <summary>
        /// 窗口活动项设置
        /// </summary>
        public void AddNewAction()
        {
            // A fresh action is edited and added only if the dialog returns true.
            var cloneEditInfo = HMIWindowAction.CreateAsChild();
            var actionVM = new ActionAndFunctionEditViewModel(cloneEditInfo, Model.IsPopup);
            actionVM.DisplayName = StringParser.Parse("${res:FenviDor.HMI.Window.AddActionFunction.Display}");
            // Referenced models pass their project context to the new action. The matching
            // `DisableReference` call on cancel undoes this.
            if (Model.IsReferenced)
                cloneEditInfo.EnableReference(Model.ProjectContext);
            // Only true adds the action. False or null drops it and turns its reference off again
            // if it was on.
            if (IoC.Get<IWindowManager>().ShowDialog(actionVM) == true)
                Model.Actions.Add(cloneEditInfo);
            else if (cloneEditInfo.IsReferenced)
                cloneEditInfo.DisableReference();
        }

        public void ActionChange()
        {
            // The dialog gets the selected action itself, not a clone, and its result is ignored.
            var actionVM = new ActionAndFunctionEditViewModel(SelectedAction, Model.IsPopup);
            actionVM.DisplayName = StringParser.Parse("${res:FenviDor.HMI.Window.ModifyActionFunction.Display}");
            IoC.Get<IWindowManager>().ShowDialog(actionVM);

        }

        /// <summary>
        /// The command can run only while an action is selected.
        /// </summary>
        private ICommand deleteActionCommand;
        public ICommand DeleteActionCommand
        {
            get
            {
                // Cached on first read, with `ActionDel` as the handler.
                return deleteActionCommand ?? (deleteActionCommand = new DelegateCommand(ActionDel, () => SelectedAction != null));
            }
        }

        private ICommand editActionCommand;
        public ICommand EditActionCommand
        {
            get { return editActionCommand ?? (editActionCommand = new DelegateCommand(ActionChange, () => SelectedAction != null)); }
        }

        /// <summary>
        /// Asks for confirmation, then removes the selected action. Afterwards the first remaining
        /// action is selected if any are left.
        /// </summary>
        public void ActionDel()
        {
            // No is the default button, so pressing Enter does not delete.
            var result = FsMessageService.Show(StringParser.Parse("${res:FenviDor.HMI.Window.OktoDelete}"), StringParser.Parse("${res:FenviDor.HMI.Window.Delete}"),
                            System.Windows.MessageBoxButton.YesNo,
                            System.Windows.MessageBoxImage.Warning,
                            System.Windows.MessageBoxResult.No, false);
            if (result == System.Windows.MessageBoxResult.Yes)
            {
                Model.Actions.Remove(SelectedAction);
                // When the list becomes empty, `SelectedAction` keeps its old value.
                if (Model.Actions.Count != 0)
                    SelectedAction = Model.Actions[0];
            }
        }

        /// <summary>
        /// The command parameter is the action to move. It is reselected afterwards so the
        /// selection follows it.
        /// </summary>
        private ICommand moveUpCommand;
        public ICommand MoveUpCommand
        {
            get
            {
                // Enabled only for a non-null action that is not already first.
                return moveUpCommand ??
                       (moveUpCommand =
                        new DelegateCommand<HMIWindowAction>(
                            x =>
                            {
                                MoveUp(Model.Actions, x);
                                SelectedAction = x;
                            }, x => x != null && CanMoveUp(Model.Actions, x)));

            }
        }

        private ICommand moveDownCommand;
        public ICommand MoveDownCommand
        {
            get
            {
                // Same pattern as `MoveUpCommand`, enabled only when the action is not last.
                return moveDownCommand ??
                       (moveDownCommand =
                        new DelegateCommand<HMIWindowAction>(
                            x =>
                            {
                                MoveDown(Model.Actions, x);
                                SelectedAction = x;
                            }, x => x != null && CanMoveDown(Model.Actions, x)));
            }
        }

        private bool CanMoveUp(HMIWindowActionCollection alarmEventItems, HMIWindowAction alertAndEventItem)
        {
            var index = alarmEventItems.IndexOf(alertAndEventItem);
            // -1 (not in the list) and 0 (first) both return false.
            return index > 0;
        }

        /// <summary>
        /// For example, an item at index 2 moves to index 1 and the old item at 1 shifts to 2. A
        /// missing or first item is left as it is.
        /// </summary>
        private void MoveUp(HMIWindowActionCollection alarmEventItems, HMIWindowAction alertAndEventItem)
        {
            var index = alarmEventItems.IndexOf(alertAndEventItem);
            if (index <= 0)
            {
                return;
            }
            alarmEventItems.Move(index, index - 1);
        }

        private bool CanMoveDown(HMIWindowActionCollection alarmEventItems, HMIWindowAction alertAndEventItem)
        {
            var index = alarmEventItems.IndexOf(alertAndEventItem);
            // An item not in the list gives -1 and cannot move down.
            return index >= 0 && index < alarmEventItems.Count - 1;
        }

        private void MoveDown(HMIWindowActionCollection alarmEventItems, HMIWindowAction alertAndEventItem)
        {
            var index = alarmEventItems.IndexOf(alertAndEventItem);
            // The same bounds as `CanMoveDown`, checked again in case the list changed since the
            // check.
            if (index < 0 || index >= alarmEventItems.Count - 1)
            {
                return;
            }
            alarmEventItems.Move(index, index + 1);
        }

        /// <summary>
        /// Appends a clone of the given item to the end of the action list. Nothing happens while
        /// no action is selected, even when an item is passed.
        /// </summary>
        public void CopyActionAndFunction(HMIWindowAction item)
        {
            if (SelectedAction != null)
            {
                var newRow = item.Clone();
                Model.Actions.Add(newRow);
            }
        }

        /// <summary>
        /// Guard for `CopyActionAndFunction`, based only on the parameter being non-null.
        /// </summary>
        public bool CanCopyActionAndFunction(HMIWindowAction item)
        {
            return item != null;
        }

        /// <summary>
        /// When the view opens, the image fields are brought in line with the fill mode and the
        /// change handlers are attached.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            {
                // With an image fill, the current description is kept as the saved copy. With any
                // other fill, the image and its ID are cleared.
                if (Model.WindowBackground.BackgroundFillMode == BackgroundFillType.Image)
                    Model.WindowBackground.OldImageDescribe = Model.WindowBackground.ImageDescription;
                else
                {
                    Model.WindowBackground.Image = null;
                    Model.WindowBackground.ImageId = Guid.Empty;
                }
            }

            // Both subscriptions are removed in `OnViewClosed`.
            Model.ChildChanged += OnModelChildChanged;
            Model.TimerList.Timers.CollectionChanged += Timers_CollectionChanged;
        }

        /// <summary>
        /// Detaches the handlers added in `OnViewOpened` and `InitWindow` and clears the saved
        /// image description.
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            Model.WindowBackground.OldImageDescribe = string.Empty;
            Model.ChildChanged -= OnModelChildChanged;
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.TimerList.Timers.CollectionChanged -= Timers_CollectionChanged;

            // WPF's `RemoveHandler` matches delegates by target and method, so a new delegate for
            // the same method removes the one added in `CreateView`.
            if (View != null)
            {
                ((CreateWindowView)View).Id.RemoveHandler(System.Windows.Controls.Validation.ErrorEvent, new EventHandler<ValidationErrorEventArgs>(OnViewValidationError));
            }
        }

        /// <summary>
        /// The timer list raises collection changes, so `CanClearTimerList` updates itself. The
        /// data transmission list has no such hook and notifies by hand.
        /// </summary>
        private void Timers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => CanClearTimerList);
        }

        /// <summary>
        /// CSLA child changes, such as edits inside the timer or action lists, re-raise `CanOK`.
        /// </summary>
        private void OnModelChildChanged(object sender, EventArgs eventArgs)
        {
            NotifyOfPropertyChange(() => CanOK);
        }

        #region 定时器相关命令
        private ICommand rowDoubleClickCommand;
        public ICommand RowDoubleClickCommand
        {
            get
            {
                // A row double-click opens the timer editor for that row, and a null row is not
                // editable.
                return rowDoubleClickCommand ??
                       (rowDoubleClickCommand =
                           new DelegateCommand<TimerItemInfo>(
                               EditTimer, CanEditTimer));
            }
        }

        private TimerItemInfo _selectedTimer;
        public TimerItemInfo SelectedTimer
        {
            get
            {
                return _selectedTimer;
            }
            // Selecting a timer scrolls the view's grid to it when the view exists.
            set
            {
                _selectedTimer = value;
                NotifyOfPropertyChange(() => SelectedTimer);
                if (_selectedTimer != null)
                {
                    _view?.dg.ScrollIntoView(_selectedTimer);
                }
            }
        }

        public void AddTimer()
        {
            var windowManager = IoC.Get<IWindowManager>();
            // The new timer is referenced to the current project before editing, and the reference
            // is dropped if the dialog is cancelled.
            var timerItem = TimerItemInfo.CreateAsChild();

            if (HmiServices.ProjectService.CurrentProject != null)
            {
                timerItem.EnableReference(HmiServices.ProjectService.CurrentProject);
            }

            var vm = new TimerDetailsViewModel(timerItem);
            // The timer dialog uses the window settings stored under "TimerDetailsView".
            var result = windowManager.ShowDialog(vm, settings: ViewSettingsProvider.GetWindowSettings("TimerDetailsView"));
            if (result == true)
            {
                Model.TimerList.Timers.Add(timerItem);
            }
            else
            {
                timerItem.DisableReference();
            }
        }

        /// <summary>
        /// After confirmation all timers are removed. `CanClearTimerList` updates through the
        /// collection-changed handler.
        /// </summary>
        public void ClearTimerList()
        {
            var result = FsMessageService.Show(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerListViewModel.ClearConfirmation}"),
                StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerListViewModel.Clear}"),
                MessageBoxButton.YesNo, MessageBoxImage.Information, MessageBoxResult.No, false);

            if (result == MessageBoxResult.Yes)
            {
                Model.TimerList.Timers.Clear();
            }
        }

        /// <summary>
        /// Edits the timer instance in place, and the dialog result is not checked.
        /// </summary>
        public void EditTimer(TimerItemInfo item)
        {
            var windowManager = IoC.Get<IWindowManager>();
            var vm = new TimerDetailsViewModel(item);
            windowManager.ShowDialog(vm, settings: ViewSettingsProvider.GetWindowSettings("TimerDetailsView"));
        }

        /// <summary>
        /// The item is removed only after Yes. No is the default button.
        /// </summary>
        public void RemoveTimer(TimerItemInfo item)
        {
            var result = FsMessageService.Show(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerListViewModel.RemoveConfirmation}"),
                StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerListViewModel.Remove}"),
                MessageBoxButton.YesNo, MessageBoxImage.Information, MessageBoxResult.No, false);

            if (result == MessageBoxResult.Yes)
            {
                Model.TimerList.Timers.Remove(item);
            }
        }

        /// <summary>
        /// Appends a clone to the end of the list.
        /// </summary>
        public void CopyTimer(TimerItemInfo item)
        {
            var newRow = item.Clone();
            Model.TimerList.Timers.Add(newRow);
        }

        /// <summary>
        /// The guards for remove, edit and copy only require a non-null row.
        /// </summary>
        public bool CanRemoveTimer(TimerItemInfo item)
        {
            return item != null;
        }

        public bool CanEditTimer(TimerItemInfo item)
        {
            return item != null;
        }

        public bool CanCopyTimer(TimerItemInfo item)
        {
            return item != null;
        }

        /// <summary>
        /// The Clear button is enabled only while at least one timer exists.
        /// </summary>
        public bool CanClearTimerList
        {
            get
            {
                return Model.TimerList.Timers.Count > 0;
            }
        }
        #endregion

        #region 数据传送

        /// <summary>
        /// Double-clicking a data transmission row opens `ModifyItem` for it.
        /// </summary>
        private ICommand rowDoubleClickCommandDT;
        public ICommand RowDoubleClickCommandDT
        {
            get
            {
                return rowDoubleClickCommandDT ??
                       (rowDoubleClickCommandDT =
                           new DelegateCommand<DataTransmissionItemInfo>(
                               ModifyItem, CanModifyItem));
            }
        }

        /// <summary>
        /// Backing field for the selected data transmission row, used by `SelectedIndex`.
        /// </summary>
        private int _selectedIndex;
        /// <summary>
        /// Same add pattern as `AddTimer`. After a successful add, the new last row is selected.
        /// </summary>
        public void AddItem()
        {
            var windowManager = IoC.Get<IWindowManager>();
            var item = DataTransmissionItemInfo.CreateAsChild();

            if (HmiServices.ProjectService.CurrentProject != null)
            {
                item.EnableReference(HmiServices.ProjectService.CurrentProject);
            }

            var vm = new DataTransmissionDetailsViewModel(item);
            var result = windowManager.ShowDialog(vm, settings: ViewSettingsProvider.GetWindowSettings("TimingDataTransmissionView"));
            if (result == true)
            {
                Model.DataTransmissionListInfo.DataTransmission.Add(item);
                // The new item is last, so its index is `Count - 1`. For example, a third item
                // selects index 2.
                SelectedIndex = Model.DataTransmissionListInfo.DataTransmission.Count - 1;
                NotifyOfPropertyChange(() => SelectedIndex);
                NotifyOfPropertyChange(() => CanClearItems);
            }
            else
            {
                item.DisableReference();
            }
        }

        /// <summary>
        /// Clears all rows after OK. `CanClearItems` is re-raised even on Cancel, where it is
        /// unchanged.
        /// </summary>
        public void ClearItems()
        {
            var result = FsMessageService.Show(ClearItemsMessage, "",
                MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel, false);

            if (result == MessageBoxResult.OK)
            {
                Model.DataTransmissionListInfo.DataTransmission.Clear();
            }

            NotifyOfPropertyChange(() => CanClearItems);
        }

        /// <summary>
        /// Edits a clone, so the original row stays unchanged until OK.
        /// </summary>
        public void ModifyItem(DataTransmissionItemInfo item)
        {
            // `Index` is treated as one-based. An item with `Index` 3 sits at list position 2.
            var index = item.Index - 1;
            var windowManager = IoC.Get<IWindowManager>();
            var newItem = item.Clone();

            if (HmiServices.ProjectService.CurrentProject != null)
            {
                newItem.EnableReference(HmiServices.ProjectService.CurrentProject);
            }
            var vm = new DataTransmissionDetailsViewModel(newItem);
            var result = windowManager.ShowDialog(vm, settings: ViewSettingsProvider.GetWindowSettings("TimingDataTransmissionView"));
            // On OK the edited clone replaces the original at the same position.
            if (result == true)
            {
                Model.DataTransmissionListInfo.DataTransmission.RemoveAt(index);
                Model.DataTransmissionListInfo.DataTransmission.Insert(index, newItem);
            }
            else
            {
                // On cancel only the clone's reference is dropped, and the original is untouched.
                newItem.DisableReference();
            }

            // The row at the computed position is selected whether the dialog was accepted or
            // cancelled.
            SelectedIndex = index;
            NotifyOfPropertyChange(() => SelectedIndex);
            NotifyOfPropertyChange(() => CanClearItems);
        }

        /// <summary>
        /// `Remove` is called only after OK. The notification afterwards keeps the Clear button
        /// current.
        /// </summary>
        public void RemoveItem(DataTransmissionItemInfo item)
        {
            var result = FsMessageService.Show(RemoveItemMessage, "",
                MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel, false);

            if (result == MessageBoxResult.OK)
            {
                Model.DataTransmissionListInfo.DataTransmission.Remove(item);
            }

            NotifyOfPropertyChange(() => CanClearItems);
        }

        /// <summary>
        /// Appends a clone at the end. `CanClearItems` is not re-raised here.
        /// </summary>
        public void CopyDataTransmission(DataTransmissionItemInfo item)
        {
            var newRow = item.Clone();


            Model.DataTransmissionListInfo.DataTransmission.Add(newRow);
        }

        public bool CanCopyDataTransmission(DataTransmissionItemInfo item)
        {
            return item != null;
        }

        public bool CanRemoveItem(DataTransmissionItemInfo item)
        {
            return item != null;
        }

        public bool CanModifyItem(DataTransmissionItemInfo item)
        {
            return item != null;
        }

        /// <summary>
        /// Enabled only while the list has at least one row. Callers raise its change notification
        /// after each add, edit, remove or clear.
        /// </summary>
        public bool CanClearItems
        {
            get
            {
                return Model.DataTransmissionListInfo.DataTransmission.Count > 0;
            }
        }

        /// <summary>
        /// Always true, so adding is never disabled.
        /// </summary>
        public bool CanAddItem
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Bound to the grid selection. The add and modify paths also set it.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
            }
        }
        #endregion

        /// <summary>
        /// 定位支持
        /// </summary>
        public override Task Locate(LocatingContext locatingContext, CancellationToken token,
            Action<Error> errorCallback)
        {
            // Locating can run before the view is shown, so the shared view is created here when
            // needed.
            if (_view == null)
            {
                _view = new CreateWindowView();
            }

            #region 属性设置页和活动项功能设置页
            // The first frame names the tab. Tabs 0 to 4 are Normal, Background, Action and
            // Function, Timer and Data Transmission.
            var frame = locatingContext.Dequeue() as TabItemLocationFrame;
            if (frame == WindowLocationTable.ProperitesTable.Normal)//属性设置页
            {
                TabSelectedIndex = 0;
                if (locatingContext.HasFrame)
                {
                    // On the Normal tab, a next frame of `TitleSettingInfo` is consumed here and
                    // the search continues in the title dialog. Any other frame is handled by the
                    // view.
                    if (locatingContext.Peek<IdentityLocationFrame>() ==
                        WindowLocationTable.ProperitesTable.NormalTable.TitleSettingInfo)
                    {
                        locatingContext.Dequeue<IdentityLocationFrame>();

                        TitleSettingViewModel titleVM = new TitleSettingViewModel(Model.TitleSettingInfo);
                        // The dialog is handed to `MessageLoop` rather than shown directly, and
                        // locating carries on in the new dialog's view model.
                        MessageLoop.InvokeAsyncAndForget(() => WindowManager.ShowDialog(titleVM));
                        return titleVM.Locate(locatingContext, token, errorCallback);
                    }
                    else
                    {
                        return _view.Locate(locatingContext, token, errorCallback);
                    }
                }
                else
                {
                    return _view.Locate(locatingContext, token, errorCallback);
                }
            }
            else if (frame == WindowLocationTable.ProperitesTable.TabBackground)
            {
                // The background tab has no item dialogs, so the view handles the rest of the
                // search.
                TabSelectedIndex = 1;
                return _view.Locate(locatingContext, token, errorCallback);
            }
            else if (frame == WindowLocationTable.ProperitesTable.ActionAndFunction)
            {
                // The list tabs consume an identity frame and then an index frame before opening
                // the editor for that row.
                TabSelectedIndex = 2;

                //Identity
                locatingContext.Dequeue<IdentityLocationFrame>();

                //定位到具体的项
                var itemFrame = locatingContext.Dequeue<IndexLocationFrame>();

                // An index at or beyond the list length opens nothing and falls through to the
                // base `Locate`.
                if (itemFrame.Index < Model.Actions.Count)
                {
                    var hmiwinaction = Model.Actions[itemFrame.Index];
                    SelectedAction = hmiwinaction;

                    // The action is edited in place, not cloned as in `ModifyItem`.
                    var cloneEditInfo = hmiwinaction;
                    var actionVM = new ActionAndFunctionEditViewModel(cloneEditInfo, Model.IsPopup);
                    actionVM.DisplayName = StringParser.Parse("${res:FenviDor.HMI.Window.ModifyActionFunction.Display}");

                    MessageLoop.InvokeAsyncAndForget(() => WindowManager.ShowDialog(actionVM));

                    return actionVM.Locate(locatingContext, token, errorCallback);
                }

            }
            else if (frame == WindowLocationTable.ProperitesTable.TimerPart)
            {
                // Same pattern for timers: select the timer, then open its editor on the instance
                // itself.
                TabSelectedIndex = 3;

                //Identity
                locatingContext.Dequeue<IdentityLocationFrame>();

                //定位到具体的项
                var itemFrame = locatingContext.Dequeue<IndexLocationFrame>();

                if (itemFrame.Index < Model.TimerList.Timers.Count)
                {
                    var timer = Model.TimerList.Timers[itemFrame.Index];
                    SelectedTimer = timer;

                    var item = timer;
                    var vm = new TimerDetailsViewModel(item);
                    MessageLoop.InvokeAsyncAndForget(() => WindowManager.ShowDialog(vm));
                    return vm.Locate(locatingContext, token, errorCallback);
                }
            }
            else if (frame == WindowLocationTable.ProperitesTable.DataTransmission)
            {
                // Same pattern for data transmission rows, using the "TimingDataTransmissionView"
                // window settings.
                TabSelectedIndex = 4;

                //Identity
                locatingContext.Dequeue<IdentityLocationFrame>();

                //定位到具体的项
                var itemFrame = locatingContext.Dequeue<IndexLocationFrame>();

                if (itemFrame.Index < Model.DataTransmissionListInfo.DataTransmission.Count)
                {
                    var item = Model.DataTransmissionListInfo.DataTransmission[itemFrame.Index];
                    // Selects the row by list position, with no one-based adjustment as in
                    // `ModifyItem`.
                    SelectedIndex = itemFrame.Index;

                    var newItem = item;
                    var vm = new DataTransmissionDetailsViewModel(newItem);
                    MessageLoop.InvokeAsyncAndForget(() => WindowManager.ShowDialog(vm, settings: ViewSettingsProvider.GetWindowSettings("TimingDataTransmissionView")));
                    return vm.Locate(locatingContext, token, errorCallback);
                }
            }
            #endregion

            // Reached for unknown tab frames and out-of-range list indices.
            return base.Locate(locatingContext, token, errorCallback);
        }

        #region 级联窗口
        /// <summary>
        /// 底级窗口新建
        /// </summary>
        public void BottomCreateBasicWindow()
        {
            // Creates a new basic window through the project's window service and makes it the
            // bottom cascade target.
            var windowGuid = HmiServices.ProjectService.CurrentProject?.Services.WindowService.CreateBasicWindow();

            // An empty GUID is treated as no window created, and nothing changes.
            if (windowGuid != Guid.Empty)
            {
                // The list is refetched so it contains the new window. Unlike `InitWindow`, this
                // fetch does not leave out the edited window.
                BasicWins = HMIWindowNameCollection.Fetch();
                NotifyOfPropertyChange(() => BasicWins);
                Model.BottomCascadedWindow = (Guid)windowGuid;
                NotifyOfPropertyChange(() => Model.BottomCascadedWindow);
                // `Refresh` on the model follows the manual notifications so bindings re-read the
                // model.
                Model.Refresh();
            }
        }

        /// <summary>
        /// 中间级窗口新建
        /// </summary>
        public void MiddleCreateBasicWindow()
        {
            // Same steps as `BottomCreateBasicWindow`, assigning the middle cascade target.
            var windowGuid = HmiServices.ProjectService.CurrentProject?.Services.WindowService.CreateBasicWindow();

            if (windowGuid != Guid.Empty)
            {
                BasicWins = HMIWindowNameCollection.Fetch();
                NotifyOfPropertyChange(() => BasicWins);
                Model.MiddleCascadedWindow = (Guid)windowGuid;
                NotifyOfPropertyChange(() => Model.MiddleCascadedWindow);
                Model.Refresh();
            }
        }

        /// <summary>
        /// 顶级窗口新建
        /// </summary>
        public void TopCreateBasicWindow()
        {
            // Same steps as `BottomCreateBasicWindow`, assigning the top cascade target.
            var windowGuid = HmiServices.ProjectService.CurrentProject?.Services.WindowService.CreateBasicWindow();

            if (windowGuid != Guid.Empty)
            {
                BasicWins = HMIWindowNameCollection.Fetch();
                NotifyOfPropertyChange(() => BasicWins);
                Model.TopCascadedWindow = (Guid)windowGuid;
                NotifyOfPropertyChange(() => Model.TopCascadedWindow);
                Model.Refresh();
            }
        }

        #endregion
    }
}
