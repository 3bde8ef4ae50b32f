/*
 * Provides a templated WPF control that edits a GraphicsFill. Once the template is applied, each
 * named part is bound two-way to a GraphicsFill property through the DataContext of PART_Root, and
 * selection handlers show or hide panels and restyle a row of gradient preview tiles. The
 * fill-type choice decides which panels are visible. The gradient-orientation choice rebuilds the
 * tile list binding and sets each tile's gradient shape and its two shared brushes.
 * GradientTypeToIntConverter links the selected tile index with the stored gradient type; which
 * gradient family an index maps back to depends on the orientation passed as its parameter when
 * the binding is made.
 */
namespace FenviDor.Components
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Effects;

    using Csla;
    using Torvoto.Controls;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Graphicses;
    using FenviDor.Components.Converter;

    using GradientType = Torvoto.Controls.GradientType;
    using FillGradientType = FenviDor.GraphicsDesigner.Presentation.Media.GradientType;
    using FenviDor.GraphicsDesigner.Converters;

    /// <summary>
    /// The attributes list the named template parts. OnApplyTemplate looks each one up by these
    /// names and dereferences it directly, so a template must supply all of them with the listed
    /// types.
    /// </summary>
    [TemplatePart(Name = "PART_Root", Type = typeof(GroupBox))]
    [TemplatePart(Name = "PART_UseFill", Type = typeof(CheckBox))]
    [TemplatePart(Name = "PART_BackgroundFillColor", Type = typeof(ColorPicker))]
    [TemplatePart(Name = "PART_FillType", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_FillCanChanged", Type = typeof(CheckBox))]
    [TemplatePart(Name = "PART_ForegroundFillColor", Type = typeof(ColorPicker))]
    [TemplatePart(Name = "PART_GradientOrientation", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_GradientShow", Type = typeof(StackPanel))]
    [TemplatePart(Name = "PART_GraphicsFill", Type = typeof(StackPanel))]
    [TemplatePart(Name = "PART_GradientType", Type = typeof(StackPanel))]
    [TemplatePart(Name = "PART_TextureType", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_GradientList", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_FillBoxGrid", Type = typeof(Grid))]
    public class GraphicsFillBox : Control
    {
        #region Private Members
        /// <summary>
        /// Template parts, assigned in OnApplyTemplate; they stay null until the template is
        /// applied, and also whenever design mode skips the lookup.
        /// </summary>
        private GroupBox _root;
        private CheckBox _useFill;
        private ColorPicker _backgroundFillColor;
        private ComboBox _fillType;
        private CheckBox _fillCanChanged;
        private ColorPicker _foregroundFillColor;
        private ComboBox _gradientOrientation;
        private StackPanel _gradientShow;
        private StackPanel _graphicsFill;
        private StackPanel _gradientType;
        private ComboBox _textureType;
        private ListBox _listBox;
        /// <summary>
        /// Four preview tiles shown in PART_GradientList; each tile's position in GradientItems is
        /// the index that GradientTypeToIntConverter maps to and from a gradient type.
        /// </summary>
        private readonly GradientControl _Ga;
        private readonly GradientControl _Gb;
        private readonly GradientControl _Gc;
        private readonly GradientControl _Gd;
        /// <summary>
        /// Shared brushes: each tile's Background and Foreground are set to one of these two
        /// objects, so changing their Color in the picker handlers recolours the tiles without
        /// reassigning them.
        /// </summary>
        private readonly SolidColorBrush _foregroundBrush;
        private readonly SolidColorBrush _backgroundBrush;
        private Grid _fillBoxGrid;
        #endregion

        #region Data Binding
        /// <summary>
        /// Item sources for the fill-type, gradient-orientation and texture combo boxes; they are
        /// filled in the constructor and remain null in design mode.
        /// </summary>
        private readonly GraphicsFillTypeItems GraphicsFillTypeItems;
        private readonly GraphicsGradientOrientationItems GraphicsGradientOrientationItems;
        private readonly TextureCollection TextureFillItems;
        /// <summary>
        /// Holds the four tiles in the order a, b, c, d, so list index 0 is _Ga and index 3 is _Gd.
        /// </summary>
        private readonly ObservableCollection<GradientControl> GradientItems;

        /// <summary>
        /// Controls only whether PART_FillCanChanged is visible; it is registered without metadata,
        /// so it starts at false.
        /// </summary>
        public bool ShowUserCanChange
        {
            get { return (bool)GetValue(ShowUserCanChangeProperty); }
            set { SetValue(ShowUserCanChangeProperty, value); }
        }
        public static readonly DependencyProperty ShowUserCanChangeProperty =
            DependencyProperty.Register("ShowUserCanChange", typeof(bool), typeof(GraphicsFillBox), null);

        /// <summary>
        /// The object being edited. Changing it after the template is applied swaps the DataContext
        /// of PART_Root, so the existing path bindings re-evaluate against the new object.
        /// </summary>
        public GraphicsFill GraphicsFill
        {
            get { return (GraphicsFill)GetValue(GraphicsFillProperty); }
            set { SetValue(GraphicsFillProperty, value); }
        }
        public static readonly DependencyProperty GraphicsFillProperty =
            DependencyProperty.Register("GraphicsFill", typeof(GraphicsFill), typeof(GraphicsFillBox), new UIPropertyMetadata(null, OnGraphicsFillChanged));
        #endregion

        /// <summary>
        /// Before OnApplyTemplate _root is null and nothing is done here; OnApplyTemplate then
        /// assigns the current value itself.
        /// </summary>
        private static void OnGraphicsFillChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var graphicsFillBox = sender as GraphicsFillBox;
            if (graphicsFillBox?._root != null)
            {
                graphicsFillBox._root.DataContext = e.NewValue;
            }
        }

        /// <summary>
        /// Makes the control use the style keyed to its own type, which is where the template
        /// supplying the PART_ elements comes from.
        /// </summary>
        static GraphicsFillBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GraphicsFillBox), new FrameworkPropertyMetadata(typeof(GraphicsFillBox)));
        }

        /// <summary>
        /// In design mode nothing is created, so the readonly tiles, brushes and item sources stay
        /// null; OnApplyTemplate checks design mode the same way before touching them.
        /// </summary>
        public GraphicsFillBox()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                GraphicsFillTypeItems = GraphicsFillTypeItems.Fetch();
                GraphicsGradientOrientationItems = GraphicsGradientOrientationItems.Fetch();
                TextureFillItems = new TextureCollection();
                GradientItems = new ObservableCollection<GradientControl>();

                _Ga = new GradientControl();
                _Gb = new GradientControl();
                _Gc = new GradientControl();
                _Gd = new GradientControl();
                _foregroundBrush = new SolidColorBrush();
                _backgroundBrush = new SolidColorBrush();

                _Ga.Width = _Ga.Height = _Gb.Width = _Gb.Height = _Gc.Width = _Gc.Height = _Gd.Width = _Gd.Height = 80;

                // The adding order fixes each tile's list index, which GradientTypeToIntConverter
                // relies on.
                GradientItems.Add(_Ga);
                GradientItems.Add(_Gb);
                GradientItems.Add(_Gc);
                GradientItems.Add(_Gd);
            }
        }

        /// <summary>
        /// Shows the panels for the chosen fill type. Texture shows the foreground picker,
        /// PART_GradientType and PART_GradientShow; Gradient shows the foreground picker and
        /// PART_GraphicsFill; SolidColor hides all four.
        /// </summary>
        private void _fillType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns when the template has not been applied or nothing is selected, which also
            // covers the explicit call with null arguments from OnApplyTemplate.
            if (_root == null || _fillType.SelectedItem == null) return;
            // Items come from GraphicsFillTypeItems, so each selected item is a name/value pair
            // whose Key is the BackgroundFillType.
            var selected = ((NameValueListBase<BackgroundFillType, string>.NameValuePair)_fillType.SelectedItem).Key;
            switch (selected)
            {
                case BackgroundFillType.Texture:
                    _foregroundFillColor.Visibility = Visibility.Visible;
                    _gradientType.Visibility = Visibility.Visible;
                    _gradientShow.Visibility = Visibility.Visible;
                    _graphicsFill.Visibility = Visibility.Collapsed;
                    break;
                case BackgroundFillType.SolidColor:
                    _foregroundFillColor.Visibility = Visibility.Collapsed;
                    _gradientType.Visibility = Visibility.Collapsed;
                    _gradientShow.Visibility = Visibility.Collapsed;
                    _graphicsFill.Visibility = Visibility.Collapsed;
                    break;
                case BackgroundFillType.Gradient:
                    _foregroundFillColor.Visibility = Visibility.Visible;
                    _gradientType.Visibility = Visibility.Collapsed;
                    _gradientShow.Visibility = Visibility.Collapsed;
                    _graphicsFill.Visibility = Visibility.Visible;
                    break;
                // Any other fill type leaves the current visibilities as they are.
                default:
                    break;
            }
        }

        /// <summary>
        /// Looks up the parts, sets the DataContext and item sources, and creates the bindings. It
        /// then hides the optional panels and subscribes the handlers, and calls two of them once
        /// at the end to bring panel visibility and tiles in line with the bound values.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _root = GetTemplateChild("PART_Root") as GroupBox;
                _useFill = GetTemplateChild("PART_UseFill") as CheckBox;
                _backgroundFillColor = GetTemplateChild("PART_BackgroundFillColor") as ColorPicker;
                _fillType = GetTemplateChild("PART_FillType") as ComboBox;
                _fillCanChanged = GetTemplateChild("PART_FillCanChanged") as CheckBox;
                _foregroundFillColor = GetTemplateChild("PART_ForegroundFillColor") as ColorPicker;
                _gradientOrientation = GetTemplateChild("PART_GradientOrientation") as ComboBox;
                _gradientShow = GetTemplateChild("PART_GradientShow") as StackPanel;
                _graphicsFill = GetTemplateChild("PART_GraphicsFill") as StackPanel;
                _gradientType = GetTemplateChild("PART_GradientType") as StackPanel;
                _textureType = GetTemplateChild("PART_TextureType") as ComboBox;
                _listBox = GetTemplateChild("PART_GradientList") as ListBox;
                _fillBoxGrid = GetTemplateChild("PART_FillBoxGrid") as Grid;

                // The bindings below whose paths name a GraphicsFill property resolve against this
                // DataContext; OnGraphicsFillChanged replaces it when the property changes later.
                _root.DataContext = GraphicsFill;
                // DisplayMemberPath shows each pair's Value, and SelectedValuePath makes
                // SelectedValue the Key, which is what the FillType and GradientOrientation
                // bindings write back.
                _fillType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = GraphicsFillTypeItems });
                _fillType.DisplayMemberPath = "Value";
                _fillType.SelectedValuePath = "Key";

                _gradientOrientation.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = GraphicsGradientOrientationItems });
                _gradientOrientation.DisplayMemberPath = "Value";
                _gradientOrientation.SelectedValuePath = "Key";

                // No SelectedValuePath is set for textures, so SelectedValue, and with it
                // TextureUri, is the selected TextureCollection item itself.
                _textureType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = TextureFillItems });

                BindUseFill();
                BindBackgroundFillColor();
                BindFillType();
                BindFillCanChanged();
                BindForegroundFillColor();
                BindGradientOrientation();
                BindGradientList();
                BindTextureType();

                // These start collapsed; the call to _fillType_SelectionChanged below opens the
                // ones the current fill type needs.
                _foregroundFillColor.Visibility = Visibility.Collapsed;
                _gradientType.Visibility = Visibility.Collapsed;
                _gradientShow.Visibility = Visibility.Collapsed;
                _graphicsFill.Visibility = Visibility.Collapsed;

                // Handlers are attached only after the bindings have set the initial selections,
                // so those first changes raise no handler; the two direct calls below do that work
                // instead.
                _fillType.SelectionChanged += _fillType_SelectionChanged;
                _gradientOrientation.SelectionChanged += GradientOrientationSelectionChanged;

                _backgroundFillColor.SelectedColorChanged += BackgroundFillColorSelectedColorChanged;
                _foregroundFillColor.SelectedColorChanged += ForegroundFillColorSelectedColorChanged;
                _fillType_SelectionChanged(null, null);
                GradientOrientationSelectionChanged(null, null);
            }

            base.OnApplyTemplate();
        }

        /// <summary>
        /// Copies the picker colour into the shared brush. The event arguments are not read, so the
        /// method can be called with nulls to resync.
        /// </summary>
        private void ForegroundFillColorSelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            _foregroundBrush.Color = _foregroundFillColor.SelectedColor;
        }

        /// <summary>
        /// Mirrors the foreground handler for the background brush, the other colour used by the
        /// tiles.
        /// </summary>
        private void BackgroundFillColorSelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            _backgroundBrush.Color = _backgroundFillColor.SelectedColor;
        }

        /// <summary>
        /// Rebuilds the preview tiles for the orientation held by GraphicsFill, reading it from the
        /// fill object rather than from the combo box. It rebinds the list so ConvertBack uses the
        /// matching gradient family, resets brushes, hides tiles c and d, then sets each tile's
        /// gradient shape from the orientation.
        /// </summary>
        private void GradientOrientationSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Without a fill object there is no orientation to read, so nothing changes.
            if (GraphicsFill == null) return;

            // Rebinding is needed because the converter parameter is fixed per binding. For
            // example, switching to CenterRadiation makes index 1 convert back to
            // FlexDiamondGradient instead of RadialGradient.
            BindGradientList();

            // Only the None and CornerRadiation case makes tiles c and d visible again; every
            // other orientation, listed or not, shows just the first two.
            _Gc.Visibility = Visibility.Collapsed;
            _Gd.Visibility = Visibility.Collapsed;

            // Default colouring alternates the two brushes: tiles a and c take the background
            // brush as Background, and b and d swap them.
            _Ga.Background = _backgroundBrush;
            _Ga.Foreground = _foregroundBrush;

            _Gb.Background = _foregroundBrush;
            _Gb.Foreground = _backgroundBrush;

            _Gc.Background = _backgroundBrush;
            _Gc.Foreground = _foregroundBrush;

            _Gd.Background = _foregroundBrush;
            _Gd.Foreground = _backgroundBrush;
            // An orientation not listed below leaves each tile's GradientType as it was.
            switch (GraphicsFill.GradientOrientation)
            {
                case GradientOrientationType.Horizontal:
                    _Ga.GradientType = GradientType.Horizontal;
                    _Gb.GradientType = GradientType.Horizontal;
                    _Gc.GradientType = GradientType.HorizontalMirror;
                    _Gd.GradientType = GradientType.HorizontalMirror;
                    break;
                case GradientOrientationType.Vertical:
                    _Ga.GradientType = GradientType.Vertical;
                    _Gb.GradientType = GradientType.Vertical;
                    _Gc.GradientType = GradientType.VerticalMirror;
                    _Gd.GradientType = GradientType.VerticalMirror;
                    break;
                // Backward and DiagonalDown share one shape, as do Forward and DiagonalUp below;
                // tiles c and d get the mirrored variant.
                case GradientOrientationType.Backward:
                case GradientOrientationType.DiagonalDown:
                    _Ga.GradientType = GradientType.LeftTotRightBotom;
                    _Gb.GradientType = GradientType.LeftTotRightBotom;
                    _Gc.GradientType = GradientType.LeftTotRightBotomMirror;
                    _Gd.GradientType = GradientType.LeftTotRightBotomMirror;
                    break;
                case GradientOrientationType.Forward:
                case GradientOrientationType.DiagonalUp:
                    _Ga.GradientType = GradientType.RightTotLeftBotom;
                    _Gb.GradientType = GradientType.RightTotLeftBotom;
                    _Gc.GradientType = GradientType.RightTotLeftBotomMirror;
                    _Gd.GradientType = GradientType.RightTotLeftBotomMirror;
                    break;
                // For these two orientations GetGradientConverterType picks the Concer family.
                // Tiles a and c swap to the foreground brush as Background before getting the
                // circle and rectangle shapes.
                case GradientOrientationType.Scross:
                case GradientOrientationType.CenterRadiation:
                    _Ga.Background = _foregroundBrush;
                    _Ga.Foreground = _backgroundBrush;
                    _Ga.GradientType = GradientType.ConcerCircleIn;
                    _Gb.GradientType = GradientType.ConcerCircleOut;
                    _Gc.Background = _foregroundBrush;
                    _Gc.Foreground = _backgroundBrush;
                    _Gc.GradientType = GradientType.ConcerRetangleIn;
                    _Gd.Background = _backgroundBrush;
                    _Gd.Background = _foregroundBrush;
                    _Gd.GradientType = GradientType.ConcerRetangleOut;
                    break;
                case GradientOrientationType.None:
                case GradientOrientationType.CornerRadiation:
                    _Ga.GradientType = GradientType.LeftTotRightBotom;
                    _Gb.GradientType = GradientType.LeftTotRightBotom;
                    _Ga.GradientType = GradientType.Free;
                    _Gb.GradientType = GradientType.Free;

                    _Gc.Visibility = Visibility.Visible;
                    _Gd.Visibility = Visibility.Visible;
                    // An index above 1 is set to 1 with SetCurrentValue, which keeps the
                    // SelectedIndex binding in place, so the new index is passed back through
                    // ConvertBack.
                    if (_listBox.SelectedIndex > 1) _listBox.SetCurrentValue(Selector.SelectedIndexProperty, 1);
                    break;
            }

            // Resyncs both shared brushes from the pickers after the tiles have been pointed at
            // them.
            ForegroundFillColorSelectedColorChanged(null, null);
            BackgroundFillColorSelectedColorChanged(null, null);
        }

        private void BindGradientList()
        {
            _listBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = GradientItems });
            // The selected tile index is converted back using a ConverterParameter fixed when the
            // binding is made; GradientOrientationSelectionChanged rebuilds this binding, so the
            // index maps through the kind of the current orientation.
            _listBox.SetBinding(Selector.SelectedIndexProperty,
                new Binding(GraphicsFill.GradientTypeProperty.Name)
                {
                    Mode = BindingMode.TwoWay,
                    Converter = new GradientTypeToIntConverter(),
                    ConverterParameter = GetGradientConverterType()
                });
        }

        /// <summary>
        /// Chooses the ConvertBack family: Concer for Scross and CenterRadiation, and Other for
        /// every other orientation and when no GraphicsFill is set.
        /// </summary>
        private GradientTypeToIntConverter.ConverterType GetGradientConverterType()
        {
            if (GraphicsFill == null) return GradientTypeToIntConverter.ConverterType.Other;

            return GraphicsFill.GradientOrientation == GradientOrientationType.Scross || GraphicsFill.GradientOrientation == GradientOrientationType.CenterRadiation
                ? GradientTypeToIntConverter.ConverterType.Concer
                : GradientTypeToIntConverter.ConverterType.Other;
        }

        private void BindTextureType()
        {
            _textureType.SetBinding(Selector.SelectedValueProperty, new Binding(GraphicsFill.TextureUriProperty.Name) { Mode = BindingMode.TwoWay });
        }

        /// <summary>
        /// Binds PART_UseFill to UseFill and drives PART_FillBoxGrid's visibility from that check
        /// box, so unchecking it hides the fill settings in that grid. The enabled state of the
        /// other parts is bound to the same IsChecked in their own Bind methods.
        /// </summary>
        private void BindUseFill()
        {
            _useFill.SetBinding(ToggleButton.IsCheckedProperty, new Binding(GraphicsFill.UseFillProperty.Name) { Mode = BindingMode.TwoWay });
            _fillBoxGrid.SetBinding(VisibilityProperty,
                new Binding("IsChecked")
                {
                    Source = _useFill,
                    Mode = BindingMode.TwoWay,
                    Converter = new BoolToVisibilityConverter()
                });
        }

        private void BindBackgroundFillColor()
        {
            _backgroundFillColor.SetBinding(ColorPicker.SelectedColorProperty,
                new Binding(GraphicsFill.BackgroundFillColorProperty.Name) { Mode = BindingMode.TwoWay });
        }

        private void BindFillType()
        {
            // The enabled state follows PART_UseFill's IsChecked directly through Source, not
            // through the DataContext.
            _fillType.SetBinding(IsEnabledProperty, new Binding("IsChecked") { Source = _useFill });
            _fillType.SetBinding(Selector.SelectedValueProperty,
                new Binding(GraphicsFill.FillTypeProperty.Name) { Mode = BindingMode.TwoWay });
        }

        private void BindFillCanChanged()
        {
            // Visibility comes from this control's own ShowUserCanChange (Source is the control
            // itself), while the checked state below is stored on GraphicsFill.
            _fillCanChanged.SetBinding(VisibilityProperty,
                new Binding(GraphicsFillBox.ShowUserCanChangeProperty.Name)
                {
                    Source = this,
                    Converter = new BoolToVisibilityConverter()
                });
            _fillCanChanged.SetBinding(IsEnabledProperty, new Binding("IsChecked") { Source = _useFill });
            _fillCanChanged.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(GraphicsFill.FillCanChangedProperty.Name) { Mode = BindingMode.TwoWay });
        }

        private void BindForegroundFillColor()
        {
            // The two-way colour binding sets SelectedColor, which, once the handler is attached,
            // raises the handler that copies it into the foreground brush.
            _foregroundFillColor.SetBinding(IsEnabledProperty, new Binding("IsChecked") { Source = _useFill });
            _foregroundFillColor.SetBinding(ColorPicker.SelectedColorProperty,
                new Binding(GraphicsFill.ForegroundFillColorProperty.Name) { Mode = BindingMode.TwoWay });
        }

        /// <summary>
        /// Stores the orientation Key in GradientOrientation; the SelectionChanged handler then
        /// rebuilds the tiles from that stored value.
        /// </summary>
        private void BindGradientOrientation()
        {
            _gradientOrientation.SetBinding(IsEnabledProperty, new Binding("IsChecked") { Source = _useFill });
            _gradientOrientation.SetBinding(Selector.SelectedValueProperty, new Binding(GraphicsFill.GradientOrientationProperty.Name) { Mode = BindingMode.TwoWay });
        }
    }

    /// <summary>
    /// Converts between a FillGradientType and a preview tile index from 0 to 3. Each index stands
    /// for one type of the Other family and one of the Concer family, so Convert needs no
    /// parameter, while ConvertBack needs the family to choose between them.
    /// </summary>
    public class GradientTypeToIntConverter : IValueConverter
    {
        public enum ConverterType
        {
            Concer,
            Other
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Maps the GradientType to the tile index that ConvertBack uses; a null or unknown
            // value gives -1, meaning no tile selected.
            if (value is FillGradientType)
            {
                switch ((FillGradientType)value)
                {
                    // Example: RadialGradient and FlexDiamondGradient both give 1.
                    case FillGradientType.LinearGradient: case FillGradientType.LongDiamondGradient: return 0;
                    case FillGradientType.RadialGradient: case FillGradientType.FlexDiamondGradient: return 1;
                    case FillGradientType.AxialGradient: case FillGradientType.AxialDiamondGradient: return 2;
                    case FillGradientType.OctagonGradient: case FillGradientType.DiamondGradient: return 3;
                }
            }
            return -1;
        }

        /// <summary>
        /// The parameter must be a ConverterType, as BindGradientList passes. A value outside 0 to
        /// 3, such as -1 when the list has no selection, falls through and gives null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var type = (ConverterType)parameter;
            switch (type)
            {
                case ConverterType.Concer:
                    // Example: index 2 with Concer gives AxialDiamondGradient, while the same
                    // index with Other below gives AxialGradient.
                    switch ((int)value)
                    {
                        case 0: return FillGradientType.LongDiamondGradient;
                        case 1: return FillGradientType.FlexDiamondGradient;
                        case 2: return FillGradientType.AxialDiamondGradient;
                        case 3: return FillGradientType.DiamondGradient;
                    }
                    break;
                case ConverterType.Other:
                    switch ((int)value)
                    {
                        case 0: return FillGradientType.LinearGradient;
                        case 1: return FillGradientType.RadialGradient;
                        case 2: return FillGradientType.AxialGradient;
                        case 3: return FillGradientType.OctagonGradient;
                    }
                    break;
            }
            return null;
        }
    }
}
