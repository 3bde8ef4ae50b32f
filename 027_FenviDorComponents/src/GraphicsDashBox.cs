/*
 * Provides a templated WPF control that edits one IGraphicsDashStyle: whether a line or border is
 * used, its colour, width, dash style and whether users may change it. The style object becomes
 * the DataContext of the PART_Root group box. OnApplyTemplate then binds each template part either
 * to that object's properties or to this control's own dependency properties. The use checkbox
 * drives the rest: its IsChecked enables the width, dash and can-change editors and shows or hides
 * the dash grid. A companion value converter turns the box type into the localized checkbox
 * caption.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Csla.Xaml;
using Torvoto.Controls;
using FenviDor.Components.Converter;
using FenviDor.HMI;
using FenviDor.Services.Fs;
using FenviDor.GraphicsDesigner.Converters;
using FenviDor.Models.HMI;

namespace FenviDor.Components
{
    /// <summary>
    /// Control whose template supplies these named parts; OnApplyTemplate looks each one up by name
    /// and wires its bindings.
    /// </summary>
    [TemplatePart(Name = "PART_Root", Type = typeof(GroupBox))]
    [TemplatePart(Name = "PART_LineUse", Type = typeof(CheckBox))]
    [TemplatePart(Name = "PART_LineColor", Type = typeof(ColorPicker))]
    [TemplatePart(Name = "PART_LineCanChanged", Type = typeof(CheckBox))]
    [TemplatePart(Name = "PART_LineWidth", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_LineWidth", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_LineWidthPropertyStatus", Type = typeof(PropertyStatus))]
    [TemplatePart(Name = "PART_LineDashStyle", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_DashBoxGrid", Type = typeof(Grid))]
    public class GraphicsDashBox : System.Windows.Controls.Control
    {
        /// <summary>
        /// Template parts, resolved in OnApplyTemplate; they stay null before the template is
        /// applied and in design mode.
        /// </summary>
        private GroupBox _root;
        private CheckBox _lineUse;
        private ColorPicker _lineColor;
        private CheckBox _lineCanChanged;
        private ComboBox _lineWidth;
        private PropertyStatus _lineWidthPropertyStatus;
        private ComboBox _lineDashStyle;
        private Grid _dashBoxGrid;

        #region GraphicsDashStyle

        /// <summary>
        /// The style object being edited; it is used as DataContext, so bindings without a Source
        /// read and write its properties.
        /// </summary>
        public static readonly DependencyProperty GraphicsDashStyleProperty =
            DependencyProperty.Register("GraphicsDashStyle", typeof(IGraphicsDashStyle), typeof(GraphicsDashBox),
                                        new UIPropertyMetadata(null, OnGraphicsDashStyleChanged));

        public IGraphicsDashStyle GraphicsDashStyle
        {
            get { return (IGraphicsDashStyle)GetValue(GraphicsDashStyleProperty); }
            set { SetValue(GraphicsDashStyleProperty, value); }
        }

        /// <summary>
        /// Runs when the style is replaced after the template exists, making the new object the
        /// root's DataContext. Before the template is applied _root is null, and OnApplyTemplate
        /// assigns the current value instead. A null new value leaves the previous DataContext in
        /// place.
        /// </summary>
        private static void OnGraphicsDashStyleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var dashBox = sender as GraphicsDashBox;

            if (dashBox._root != null && e.NewValue != null)
            {
                dashBox._root.DataContext = e.NewValue;
            }
        }

        #endregion

        #region IsShowUserCanChanged

        /// <summary>
        /// Drives the visibility of the can-change checkbox through BoolToVisibilityConverter; the
        /// default is false.
        /// </summary>
        public static readonly DependencyProperty ShowUserCanChangedProperty =
            DependencyProperty.Register("ShowUserCanChange", typeof(bool), typeof(GraphicsDashBox), null);

        /// <summary>
        /// 是否需要显示用户能否修改的选项
        /// </summary>
        public bool ShowUserCanChange
        {
            get { return (bool)GetValue(ShowUserCanChangedProperty); }
            set { SetValue(ShowUserCanChangedProperty, value); }
        }

        #endregion

        #region GraphicsDashType

        /// <summary>
        /// Chooses the caption of the use checkbox through GraphicsDashBoxTypeConverter; defaults
        /// to Line.
        /// </summary>
        public static readonly DependencyProperty GraphicsDashBoxTypeProperty =
             DependencyProperty.Register("GraphicsDashBoxType", typeof(GraphicsDashBoxType), typeof(GraphicsDashBox), new UIPropertyMetadata(GraphicsDashBoxType.Line, OnGraphicsDashBoxTypeChanged));

        public GraphicsDashBoxType GraphicsDashBoxType
        {
            get { return (GraphicsDashBoxType)GetValue(GraphicsDashBoxTypeProperty); }
            set { SetValue(GraphicsDashBoxTypeProperty, value); }
        }

        private static void OnGraphicsDashBoxTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region ShowEnableCheckDash

        /// <summary>
        /// Bound to IsEnabled of the use checkbox, so with the default false the user cannot toggle
        /// line use.
        /// </summary>
        public static readonly DependencyProperty ShowEnableCheckDashProperty =
             DependencyProperty.Register("ShowEnableCheckDash", typeof(bool), typeof(GraphicsDashBox), new UIPropertyMetadata(false, OnShowEnableCheckDashChanged));

        public bool ShowEnableCheckDash
        {
            get { return (bool)GetValue(ShowEnableCheckDashProperty); }
            set { SetValue(ShowEnableCheckDashProperty, value); }
        }

        private static void OnShowEnableCheckDashChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        /// <summary>
        /// Points the default style key at this type so WPF picks the theme style and template
        /// registered for this control.
        /// </summary>
        static GraphicsDashBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GraphicsDashBox),
                                                     new FrameworkPropertyMetadata(typeof(GraphicsDashBox)));

        }

        public override void OnApplyTemplate()
        {
            // In the designer no parts are looked up and no bindings are created.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _root = GetTemplateChild("PART_Root") as GroupBox;
                _lineUse = GetTemplateChild("PART_LineUse") as CheckBox;
                _lineColor = GetTemplateChild("PART_LineColor") as ColorPicker;
                _lineCanChanged = GetTemplateChild("PART_LineCanChanged") as CheckBox;
                _lineWidth = GetTemplateChild("PART_LineWidth") as ComboBox;
                _lineWidthPropertyStatus = GetTemplateChild("PART_LineWidthPropertyStatus") as PropertyStatus;
                _lineDashStyle = GetTemplateChild("PART_LineDashStyle") as ComboBox;
                _dashBoxGrid = GetTemplateChild("PART_DashBoxGrid") as Grid;

                // Set before binding so the source-less paths below resolve against the current
                // style at once; OnGraphicsDashStyleChanged repeats this assignment for later
                // changes.
                _root.DataContext = GraphicsDashStyle;
                BindLineUse();
                BindLineColor();
                BindLineCanChanged();
                BindLineWidth();
                BindLineDashStyle();
            }

            base.OnApplyTemplate();
        }

        private void BindLineUse()
        {
            // IsLineUsed on the style object flows both ways with the checkbox state.
            _lineUse.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsLineUsed") { Mode = BindingMode.TwoWay });
            _lineUse.SetBinding(IsEnabledProperty, new Binding("ShowEnableCheckDash") { Source = this, Mode = BindingMode.TwoWay });

            // Content gets the localized caption for the current box type; for example, Border
            // yields the text of the Border resource key.
            _lineUse.SetBinding(ContentControl.ContentProperty, new Binding("GraphicsDashBoxType") { Source = this, Mode = BindingMode.TwoWay, Converter = new GraphicsDashBoxTypeConverter() });
            // The dash grid follows the checkbox: unchecking it hides the grid through
            // BoolToVisibilityConverter.
            _dashBoxGrid.SetBinding(VisibilityProperty, new Binding("IsChecked") { Source = _lineUse, Mode = BindingMode.TwoWay, Converter = new BoolToVisibilityConverter() });
        }

        private void BindLineColor()
        {
            _lineColor.SetBinding(ColorPicker.SelectedColorProperty, new Binding("LineColor")
            {
                Mode = BindingMode.TwoWay
            });
        }

        private void BindLineCanChanged()
        {
            // Enabled only while line use is checked, shown or hidden by ShowUserCanChange, and
            // its checked state is kept two way with the style's LineCanChanged.
            _lineCanChanged.SetBinding(IsEnabledProperty, new Binding("IsChecked") { Source = _lineUse });
            _lineCanChanged.SetBinding(VisibilityProperty, new Binding("ShowUserCanChange") { Source = this, Converter = new BoolToVisibilityConverter() });
            _lineCanChanged.SetBinding(ToggleButton.IsCheckedProperty, new Binding("LineCanChanged") { Mode = BindingMode.TwoWay });
        }

        private void BindLineWidth()
        {
            _lineWidth.SetBinding(IsEnabledProperty, new Binding("IsChecked") { Source = _lineUse });
            // Items come from LineWidthCollection, and the selection is matched by SelectedValue
            // against the style's LineWidth, which is written back on change.
            _lineWidth.ItemsSource = new LineWidthCollection();
            _lineWidth.SetBinding(Selector.SelectedValueProperty, new Binding("LineWidth") { Mode = BindingMode.TwoWay });

            _lineWidthPropertyStatus.SetBinding(IsEnabledProperty, new Binding("IsChecked") { Source = _lineUse });
            // The Csla PropertyStatus receives the LineWidth value one way so it can show status
            // beside the width box; it is enabled with the same checkbox.
            _lineWidthPropertyStatus.SetBinding(PropertyStatus.PropertyProperty, new Binding("LineWidth") { Mode = BindingMode.OneWay });
        }

        private void BindLineDashStyle()
        {
            _lineDashStyle.SetBinding(IsEnabledProperty, new Binding("IsChecked") { Source = _lineUse });
            // Same pattern as the width box: enabled by the use checkbox, items from
            // DashStyleCollection, selection bound two way to LineDashStyle.
            _lineDashStyle.ItemsSource = new DashStyleCollection();
            _lineDashStyle.SetBinding(Selector.SelectedValueProperty, new Binding("LineDashStyle") { Mode = BindingMode.TwoWay });
        }
    }

    /// <summary>
    /// Maps a GraphicsDashBoxType to the caption text of the use checkbox, and caption text back to
    /// a type.
    /// </summary>
    public class GraphicsDashBoxTypeConverter : IValueConverter
    {

        #region IValueConverter Members

        /// <summary>
        /// Resolves a resource key through StringParser.Parse for Line or Border; any other enum
        /// value yields an empty string. The value must be a GraphicsDashBoxType, since it is cast
        /// directly.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string header = "";

            switch ((GraphicsDashBoxType)value)
            {
                case GraphicsDashBoxType.Line:
                    header = StringParser.Parse("${res:GraphicsDashBox.UseLineCheckBox.Line}");
                    break;
                case GraphicsDashBoxType.Border:
                    header = StringParser.Parse("${res:GraphicsDashBox.UserBorderCheck.Border}");
                    break;
                default:
                    break;
            }
            return header;
        }

        /// <summary>
        /// Only text equal to the literal below maps back to Line; every other text, including the
        /// parsed Border caption, maps to Border. The value must not be null, because ToString is
        /// called on it.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value.ToString().Equals("线条"))
            {
                return GraphicsDashBoxType.Line;
            }
            else
            {
                return GraphicsDashBoxType.Border;
            }
        }

        #endregion
    }
}
