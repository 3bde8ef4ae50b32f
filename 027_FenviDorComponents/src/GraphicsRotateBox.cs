/*
 * Provides a templated WPF control that edits a GraphicsRotate object: nine radio buttons pick its
 * RotatePosition, and a numeric box is bound two-way to its angle. OnApplyTemplate fetches the
 * named template parts, wires their events and pushes the current GraphicsRotate into the UI.
 * GraphicsRotate serves as the DataContext of the root group box, and the control keeps it in step
 * in two places: the property-changed callback swaps the DataContext, and OnPropertyChanged
 * toggles enabling and reselects the radio. Radio clicks flow back through RdCheckedChanged, while
 * UpdateCheckedUI flows model to radios, so both directions share one fixed radio-to-position
 * mapping.
 */
using System;
using System.ComponentModel;
 
using System.Windows.Controls;
using System.Windows;
using Microsoft.Windows.Controls;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Media;
 
 
namespace FenviDor.Components
{
    /// <summary>
    /// OnApplyTemplate dereferences every part listed here without a null check, so a template must
    /// supply each name with a matching type.
    /// </summary>
    [TemplatePart(Name = "PART_Root", Type = typeof(GroupBox))]
    [TemplatePart(Name = "PART_rd0", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_rd1", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_rd2", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_rd3", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_rd4", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_rd5", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_rd6", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_rd7", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_rd8", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_Angle", Type = typeof(IntegerUpDown))]
    [TemplatePart(Name = "PART_NoRotate", Type = typeof(Button))]
    [TemplatePart(Name = "PART_RotateBoxGrid", Type = typeof(Grid))]
    public class GraphicsRotateBox : Control
    {
        #region GraphicsRotate
        /// <summary>
        /// A null default leaves the box disabled until an object is assigned, because
        /// OnApplyTemplate sets _root.IsEnabled from whether this value is null.
        /// </summary>
        public static readonly DependencyProperty GraphicsRotateProperty = DependencyProperty.Register("GraphicsRotate", typeof(GraphicsRotate), typeof(GraphicsRotateBox), new UIPropertyMetadata(null,OnGraphicsRotateChanged));
        public GraphicsRotate GraphicsRotate
        {
            get { return (GraphicsRotate)GetValue(GraphicsRotateProperty); }
            set { SetValue(GraphicsRotateProperty, value); }
        }
 
        /// <summary>
        /// Swapping the DataContext moves the angle binding onto the new object. Before the
        /// template is applied _root is null and nothing happens; OnApplyTemplate copies the value
        /// then.
        /// </summary>
        private static void OnGraphicsRotateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            GraphicsRotateBox graphicsRotateBox = sender as GraphicsRotateBox;
            if (graphicsRotateBox._root != null)
                graphicsRotateBox._root.DataContext = e.NewValue;
        }
        #endregion
 
        #region IsLock
        public static readonly DependencyProperty IsLockProperty = DependencyProperty.Register("IsLock", typeof(bool), typeof(GraphicsRotateBox), new UIPropertyMetadata(false, OnIsLockChanged));
        public bool IsLock
        {
            get { return (bool)GetValue(IsLockProperty); }
            set { SetValue(IsLockProperty, value); }
        }
 
        /// <summary>
        /// The null test is on _root but _rotateBoxGrid is the control that gets disabled, so the
        /// grid must exist whenever the root does. A lock set before the template is applied is
        /// reapplied by OnApplyTemplate.
        /// </summary>
        private static void OnIsLockChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            GraphicsRotateBox graphicsRotateBox = sender as GraphicsRotateBox;
            if (graphicsRotateBox._root != null)
                graphicsRotateBox._rotateBoxGrid.IsEnabled = !graphicsRotateBox.IsLock;
        }
        #endregion
 
        //部件
        #region Private Member Variables
        private GroupBox _root;
        private RadioButton _rd0;
        private RadioButton _rd1;
        private RadioButton _rd2;
        private RadioButton _rd3;
        private RadioButton _rd4;
        private RadioButton _rd5;
        private RadioButton _rd6;
        private RadioButton _rd7;
        private RadioButton _rd8;
        private Button _btnNoRotate;
        private IntegerUpDown _angle;
        private Grid _rotateBoxGrid;
        #endregion
 
        /// <summary>
        /// Points the default style key at this type so the control picks up its template from the
        /// theme style keyed on GraphicsRotateBox.
        /// </summary>
        static GraphicsRotateBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GraphicsRotateBox), new FrameworkPropertyMetadata(typeof(GraphicsRotateBox)));
        }
 
        public override void OnApplyTemplate()
        {
            // In the designer no parts are fetched and no handlers are attached, so the control
            // renders only its template.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _root = this.GetTemplateChild("PART_Root") as GroupBox;
                _rd0 = this.GetTemplateChild("PART_rd0") as RadioButton;
                _rd1 = this.GetTemplateChild("PART_rd1") as RadioButton;
                _rd2 = this.GetTemplateChild("PART_rd2") as RadioButton;
                _rd3 = this.GetTemplateChild("PART_rd3") as RadioButton;
                _rd4 = this.GetTemplateChild("PART_rd4") as RadioButton;
                _rd5 = this.GetTemplateChild("PART_rd5") as RadioButton;
                _rd6 = this.GetTemplateChild("PART_rd6") as RadioButton;
                _rd7 = this.GetTemplateChild("PART_rd7") as RadioButton;
                _rd8 = this.GetTemplateChild("PART_rd8") as RadioButton;
                _btnNoRotate = this.GetTemplateChild("PART_NoRotate") as Button;
                _angle = this.GetTemplateChild("PART_Angle") as IntegerUpDown;
                _rotateBoxGrid = this.GetTemplateChild("PART_RotateBoxGrid") as Grid;
                // Applies any lock set before the template existed, since OnIsLockChanged skips
                // that case.
                _rotateBoxGrid.IsEnabled = !IsLock;
 
                // Each radio gets both Checked and Unchecked so the model is rewritten from
                // whichever radio is checked after any change in the group.
                _rd0.Checked += new RoutedEventHandler(_rd_Checked);
                _rd0.Unchecked+=new RoutedEventHandler(_rd_Unchecked);
                _rd1.Checked += new RoutedEventHandler(_rd_Checked);
                _rd1.Unchecked+=new RoutedEventHandler(_rd_Unchecked);
                _rd2.Checked += new RoutedEventHandler(_rd_Checked);
                _rd2.Unchecked+=new RoutedEventHandler(_rd_Unchecked);
                _rd3.Checked += new RoutedEventHandler(_rd_Checked);
                _rd3.Unchecked+=new RoutedEventHandler(_rd_Unchecked);
                _rd4.Checked += new RoutedEventHandler(_rd_Checked);
                _rd4.Unchecked+=new RoutedEventHandler(_rd_Unchecked);
                _rd5.Checked += new RoutedEventHandler(_rd_Checked);
                _rd5.Unchecked+=new RoutedEventHandler(_rd_Unchecked);
                _rd6.Checked += new RoutedEventHandler(_rd_Checked);
                _rd6.Unchecked+=new RoutedEventHandler(_rd_Unchecked);
                _rd7.Checked += new RoutedEventHandler(_rd_Checked);
                _rd7.Unchecked+=new RoutedEventHandler(_rd_Unchecked);
                _rd8.Checked += new RoutedEventHandler(_rd_Checked);
                _rd8.Unchecked+=new RoutedEventHandler(_rd_Unchecked);
 
                _btnNoRotate.Click += new RoutedEventHandler(_btnNoRotate_Click);
                
                _angle = this.GetTemplateChild("PART_Angle") as IntegerUpDown;
 
                // The handlers are already attached at this point, so UpdateCheckedUI's check
                // raises Checked and RdCheckedChanged writes the same position back to the model.
                _root.DataContext = GraphicsRotate;
                _root.IsEnabled = GraphicsRotate != null;
                if (GraphicsRotate != null)
                    UpdateCheckedUI();
                
                _angle.LostFocus += new RoutedEventHandler(IntegerUpDown_LostFocus);
 
                // Runs after the DataContext is set; the binding has no Source, so its path
                // resolves against the DataContext _angle inherits, even if GraphicsRotate is
                // still null.
                BindAngle();
            }
            base.OnApplyTemplate();
        }
 
        /// <summary>
        /// Resets the angle to 0 through the numeric box, and the two-way binding carries it to the
        /// model. The value is assigned only when it differs, so an angle already at 0 causes no
        /// write.
        /// </summary>
        private void _btnNoRotate_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button)
            {
                if (_angle.Value != 0)
                    _angle.Value = 0;
            }
        }
 
        /// <summary>
        /// When focus leaves with the text cleared, the text is replaced with the control's
        /// Minimum, so an emptied box falls back to its lower bound. For example, with a Minimum of
        /// -360 the text becomes "-360".
        /// </summary>
        private void IntegerUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
            var ud = sender as IntegerUpDown;
            if (ud != null && ud.Text == "")
                ud.Text = ud.Minimum.ToString();
        }
 
        /// <summary>
        /// Also runs before the template exists; the _root checks skip the work then, and
        /// OnApplyTemplate applies enabling and radio selection itself.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // base.OnPropertyChanged runs the registered callback, so the DataContext already
            // holds the new object before the radios are updated below.
            base.OnPropertyChanged(e);
            // Matches by property name, which for this control only GraphicsRotateProperty
            // carries.
            if (e.Property.Name == GraphicsRotateProperty.Name)
            {
                if (e.NewValue != null)
                {
                    if (_root != null)
                    {
                        _root.IsEnabled = true;
                        UpdateCheckedUI();
                    }
                }
                else
                {
                    if (_root != null)
                        _root.IsEnabled = false;
                }
            }
        }
 
        private void _rd_Unchecked(object sender, RoutedEventArgs e)
        {
            RdCheckedChanged();
        }
 
        private void _rd_Checked(object sender, RoutedEventArgs e)
        {
            RdCheckedChanged();
        }
 
        /// <summary>
        /// Scans the radios in order rd0 to rd8 and writes the position of the first one checked.
        /// If none is checked, or GraphicsRotate is null, the model is left unchanged. The mapping
        /// must stay the exact inverse of UpdateCheckedUI.
        /// </summary>
        private void RdCheckedChanged()
        {
            if (GraphicsRotate != null)
            {
                if (_rd0.IsChecked.HasValue)
                    if (_rd0.IsChecked.Value) { GraphicsRotate.RotatePosition = RotatePositionType.RightBottom; return; }
                if (_rd1.IsChecked.HasValue)
                    if (_rd1.IsChecked.Value) { GraphicsRotate.RotatePosition = RotatePositionType.LeftTop; return; }
                if (_rd2.IsChecked.HasValue)
                    if (_rd2.IsChecked.Value) { GraphicsRotate.RotatePosition = RotatePositionType.CenterTop; return; }
                if (_rd3.IsChecked.HasValue)
                    if (_rd3.IsChecked.Value) { GraphicsRotate.RotatePosition = RotatePositionType.RightTop; return; }
                if (_rd4.IsChecked.HasValue)
                    if (_rd4.IsChecked.Value) { GraphicsRotate.RotatePosition = RotatePositionType.LeftCenter; return; }
                if (_rd5.IsChecked.HasValue)
                    if (_rd5.IsChecked.Value) { GraphicsRotate.RotatePosition = RotatePositionType.Center; return; }
                if (_rd6.IsChecked.HasValue)
                    if (_rd6.IsChecked.Value) { GraphicsRotate.RotatePosition = RotatePositionType.RightCenter; return; }
                if (_rd7.IsChecked.HasValue)
                    if (_rd7.IsChecked.Value) { GraphicsRotate.RotatePosition = RotatePositionType.LeftBottom; return; }
                if (_rd8.IsChecked.HasValue)
                    if (_rd8.IsChecked.Value) { GraphicsRotate.RotatePosition = RotatePositionType.CenterBottom; return; }
            }
        }
 
        /// <summary>
        /// Maps the model's position to its radio, for example LeftCenter checks _rd4. A position
        /// not listed leaves the radios as they are. Requires GraphicsRotate to be non-null; both
        /// callers check this first.
        /// </summary>
        private void UpdateCheckedUI()
        {
            switch (GraphicsRotate.RotatePosition)
            {
                case RotatePositionType.RightBottom:
                    _rd0.IsChecked = true;
                    break;
                case RotatePositionType.LeftTop:
                    _rd1.IsChecked = true;
                    break;
                case RotatePositionType.CenterTop:
                    _rd2.IsChecked = true;
                    break;
                case RotatePositionType.RightTop:
                    _rd3.IsChecked = true;
                    break;
                case RotatePositionType.LeftCenter:
                    _rd4.IsChecked = true;
                    break;
                case RotatePositionType.Center:
                    _rd5.IsChecked = true;
                    break;
                case RotatePositionType.RightCenter:
                    _rd6.IsChecked = true;
                    break;
                case RotatePositionType.LeftBottom:
                    _rd7.IsChecked = true;
                    break;
                case RotatePositionType.CenterBottom:
                    _rd8.IsChecked = true;
                    break;
            }
        }
 
        /// <summary>
        /// Uses only the registered name of the static AngleProperty as the path, so renaming that
        /// dependency property changes what this binding reads.
        /// </summary>
        private void BindAngle()
        {
            Binding binding = new Binding(GraphicsRotate.AngleProperty.Name);
            binding.Mode = BindingMode.TwoWay;
            _angle.SetBinding(IntegerUpDown.ValueProperty, binding);
        }
    }
}
