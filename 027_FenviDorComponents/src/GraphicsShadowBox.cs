/*
 * Provides a templated WPF control that edits a GraphicsShadow object: a check box toggles the
 * shadow, and a color picker and two numeric boxes set its color and X/Y offsets. OnApplyTemplate
 * fetches the named parts, makes GraphicsShadow the DataContext of the root group box and calls
 * Bind, which binds each editor two-way to the shadow's properties. The check box also drives the
 * grid's visibility and the editors' enabled state, so turning the shadow off hides and disables
 * the details. Swapping GraphicsShadow later only replaces the DataContext, and the existing
 * bindings follow it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
 
namespace FenviDor.Components
{
    using FenviDor.Components.Converter;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using Microsoft.Windows.Controls;
    using System.Windows.Data;
    using ColorPicker = Torvoto.Controls.ColorPicker;
    using FenviDor.GraphicsDesigner.Converters;
 
    /// <summary>
    /// OnApplyTemplate and Bind use every part listed here without a null check, so the template
    /// must supply each one with a matching type.
    /// </summary>
    [TemplatePart(Name = "PART_Root", Type = typeof(GroupBox))]
    [TemplatePart(Name = "PART_UseShadow", Type = typeof(CheckBox))]
    [TemplatePart(Name = "PART_ShadowColor", Type = typeof(ColorPicker))]
    [TemplatePart(Name = "PART_ShadowX", Type = typeof(IntegerUpDown))]
    [TemplatePart(Name = "PART_ShadowY", Type = typeof(IntegerUpDown))]
    [TemplatePart(Name = "PART_ShadowBoxGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_ShadowStackPanel", Type = typeof(StackPanel))]
    public class GraphicsShadowBox : Control
    {
        #region GraphicsShadow
        public static readonly DependencyProperty GraphicsShadowProperty = DependencyProperty.Register("GraphicsShadow", typeof(GraphicsShadow), typeof(GraphicsShadowBox), new UIPropertyMetadata(null,OnGraphicsShadowChanged));
        public GraphicsShadow GraphicsShadow
        {
            get { return (GraphicsShadow)GetValue(GraphicsShadowProperty); }
            set { SetValue(GraphicsShadowProperty, value); }
        }
 
        /// <summary>
        /// Replacing the DataContext retargets all bindings set up in Bind to the new shadow.
        /// Unlike the rotate box, a null value does not disable _root.
        /// </summary>
        private static void OnGraphicsShadowChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            GraphicsShadowBox graphicsShadowBox = sender as GraphicsShadowBox;
            if (graphicsShadowBox._root != null)
                graphicsShadowBox._root.DataContext = e.NewValue;
        }
        #endregion
 
        #region IsLock
        public static readonly DependencyProperty IsLockProperty = DependencyProperty.Register("IsLock", typeof(bool), typeof(GraphicsShadowBox), new UIPropertyMetadata(false, OnIsLockChanged));
        public bool IsLock
        {
            get { return (bool)GetValue(IsLockProperty); }
            set { SetValue(IsLockProperty, value); }
        }
 
        /// <summary>
        /// Locking disables _shadowStackPanel, not _root. A lock set before the template exists
        /// is applied in OnApplyTemplate.
        /// </summary>
        private static void OnIsLockChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            GraphicsShadowBox graphicsShadowBox = sender as GraphicsShadowBox;
            if (graphicsShadowBox._root != null)
                graphicsShadowBox._shadowStackPanel.IsEnabled = !graphicsShadowBox.IsLock;
        }
        #endregion
        //部件
        #region Private Member Variables
        private GroupBox _root;
        private CheckBox _useShadow;
        private ColorPicker _shadowColor;
 
        private IntegerUpDown _shadowX;
        private IntegerUpDown _shadowY;
        private Grid _shadowBoxGrid;
        private StackPanel _shadowStackPanel;
 
        #endregion
 
        /// <summary>
        /// Points the default style key at this type so the theme style keyed on GraphicsShadowBox
        /// supplies the template.
        /// </summary>
        static GraphicsShadowBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GraphicsShadowBox), new FrameworkPropertyMetadata(typeof(GraphicsShadowBox)));
        }
 
        public override void OnApplyTemplate()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _root = this.GetTemplateChild("PART_Root") as GroupBox;
                _useShadow = this.GetTemplateChild("PART_UseShadow") as CheckBox;
                _shadowColor = this.GetTemplateChild("PART_ShadowColor") as ColorPicker;
                _shadowX = this.GetTemplateChild("PART_ShadowX") as IntegerUpDown;
                _shadowY = this.GetTemplateChild("PART_ShadowY") as IntegerUpDown;
                _shadowBoxGrid = this.GetTemplateChild("PART_ShadowBoxGrid") as Grid;
                _shadowStackPanel = this.GetTemplateChild("PART_ShadowStackPanel") as StackPanel;
                // An X or Y box emptied by the user is refilled with its Minimum when focus
                // leaves.
                _shadowX.LostFocus += new RoutedEventHandler(IntegerUpDown_LostFocus);
                _shadowY.LostFocus += new RoutedEventHandler(IntegerUpDown_LostFocus);
                _root.DataContext = GraphicsShadow;
                Bind();
                // Applies any lock set before the template existed, since OnIsLockChanged skips
                // that case.
                _shadowStackPanel.IsEnabled = !IsLock;
            }
            base.OnApplyTemplate();
        }
 
        /// <summary>
        /// Replaces blank text with the box's Minimum as a string, for example "0" when Minimum is
        /// 0.
        /// </summary>
        private void IntegerUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
            var ud = sender as IntegerUpDown;
            if (ud != null && ud.Text == "")
                ud.Text = ud.Minimum.ToString();
        }
 
        private void Bind()
        {
            //阴影效果
            _useShadow.SetBinding(CheckBox.IsCheckedProperty, new Binding(GraphicsShadow.UseShadowProperty.Name) { Mode = BindingMode.TwoWay });
            // The grid's visibility follows the check box directly rather than the model, and
            // BoolToVisibilityConverter turns the checked state into a Visibility.
            Binding binding = new Binding("IsChecked");
            binding.Source = _useShadow;
            binding.Mode = BindingMode.TwoWay;
            binding.Converter = new BoolToVisibilityConverter();
            _shadowBoxGrid.SetBinding(Grid.VisibilityProperty, binding);
            // The color and offset editors take IsEnabled from the check box, so they stay visible
            // but inactive in step with UseShadow; the value bindings below have no Source and
            // resolve against the inherited DataContext.
            _shadowColor.SetBinding(ColorPicker.IsEnabledProperty, new Binding("IsChecked") { Source = _useShadow });
            _shadowColor.SetBinding(ColorPicker.SelectedColorProperty, new Binding(GraphicsShadow.ShadowColorProperty.Name) { Mode = BindingMode.TwoWay });
            _shadowX.SetBinding(IntegerUpDown.IsEnabledProperty, new Binding("IsChecked") { Source = _useShadow });
            _shadowX.SetBinding(IntegerUpDown.ValueProperty, new Binding(GraphicsShadow.ShadowXProperty.Name) { Mode = BindingMode.TwoWay });
            _shadowY.SetBinding(IntegerUpDown.IsEnabledProperty, new Binding("IsChecked") { Source = _useShadow });
            _shadowY.SetBinding(IntegerUpDown.ValueProperty, new Binding(GraphicsShadow.ShadowYProperty.Name) { Mode = BindingMode.TwoWay });
        }
    }
}
