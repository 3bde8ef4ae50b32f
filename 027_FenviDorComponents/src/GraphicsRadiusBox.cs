/*
 * Edits a GraphicsRadius: a use-radius check box, a radius-type combo filled from
 * GraphicsRadiusItems, and an integer radius input, all bound against the template root whose
 * DataContext is the current GraphicsRadius. The items are fetched in the constructor and the
 * parts are found and bound in OnApplyTemplate. IsLock disables the radius grid, and the check box
 * controls the grid's visibility. The radius maximum is the smaller of the type's limit and
 * RadiusMaximun, and the label next to the input changes with the selected type.
 */
using Csla.Xaml;
using FenviDor.Components.Converter;
using FenviDor.GraphicsDesigner.Presentation.Media;
using Microsoft.Windows.Controls;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Converters;

namespace FenviDor.Components
{
    [TemplatePart(Name = "PART_Root", Type = typeof(GroupBox))]
    [TemplatePart(Name = "PART_RadiusUse", Type = typeof(CheckBox))]
    [TemplatePart(Name = "PART_RadiusType", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_Radius", Type = typeof(IntegerUpDown))]
    [TemplatePart(Name = "PART_TextBlock", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_RadiusGrid", Type = typeof(Grid))]
    public class GraphicsRadiusBox : Control
    {
        private GroupBox _root;
        private CheckBox _radiusUse;
        private ComboBox _radiusType;
        private IntegerUpDown _radius;
        /// <summary>
        /// Named like its type; fetched once per control outside design mode and used as the
        /// combo's item source.
        /// </summary>
        private GraphicsRadiusItems GraphicsRadiusItems;
        private TextBlock _textBlock;
        private Grid _radiusGrid;


        public static readonly DependencyProperty GraphicsRadiusProperty =
            DependencyProperty.Register("GraphicsRadius", typeof(GraphicsRadius), typeof(GraphicsRadiusBox), new UIPropertyMetadata(null, OnGraphicsRadiusChanged));

        public static readonly DependencyProperty IsLockProperty =
            DependencyProperty.Register("IsLock", typeof(bool), typeof(GraphicsRadiusBox), new UIPropertyMetadata(false, OnIsLockChanged));

        /// <summary>
        /// Defaults to int.MaxValue, so only the radius type's limit applies unless a smaller value
        /// is set.
        /// </summary>
        public static readonly DependencyProperty RadiusMaximunProperty =
            DependencyProperty.Register("RadiusMaximun", typeof(int), typeof(GraphicsRadiusBox), new UIPropertyMetadata(int.MaxValue));

        public GraphicsRadius GraphicsRadius
        {
            get { return (GraphicsRadius)GetValue(GraphicsRadiusProperty); }
            set { SetValue(GraphicsRadiusProperty, value); }
        }

        private static void OnGraphicsRadiusChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            GraphicsRadiusBox graphicsRadiusBox = sender as GraphicsRadiusBox;
            // Before the template is applied _root is null, and OnApplyTemplate sets the
            // DataContext instead.
            if (graphicsRadiusBox != null && graphicsRadiusBox._root != null)
            {
                graphicsRadiusBox._root.DataContext = e.NewValue as GraphicsRadius;
            }
        }

        public bool IsLock
        {
            get { return (bool)GetValue(IsLockProperty); }
            set { SetValue(IsLockProperty, value); }
        }

        private static void OnIsLockChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            GraphicsRadiusBox graphicsRadiusBox = sender as GraphicsRadiusBox;
            // _root and _radiusGrid are set together in OnApplyTemplate, so before that the change
            // is skipped and applied there.
            if (graphicsRadiusBox._root != null)
            {
                graphicsRadiusBox._radiusGrid.IsEnabled = !graphicsRadiusBox.IsLock;
            }
        }

        public int RadiusMaximun
        {
            get { return (int)GetValue(RadiusMaximunProperty); }
            set { SetValue(RadiusMaximunProperty, value); }
        }

        static GraphicsRadiusBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GraphicsRadiusBox), new FrameworkPropertyMetadata(typeof(GraphicsRadiusBox)));
        }

        public GraphicsRadiusBox()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                GraphicsRadiusItems = GraphicsRadiusItems.Fetch();
            }
        }

        public override void OnApplyTemplate()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _root = this.GetTemplateChild("PART_Root") as GroupBox;
                _radiusUse = this.GetTemplateChild("PART_RadiusUse") as CheckBox;
                _radiusType = this.GetTemplateChild("PART_RadiusType") as ComboBox;
                _radius = this.GetTemplateChild("PART_Radius") as IntegerUpDown;
                _textBlock = this.GetTemplateChild("PART_TextBlock") as TextBlock;
                _radiusGrid = this.GetTemplateChild("PART_RadiusGrid") as Grid;
                // Applies an IsLock value that may have been set before the template existed.
                _radiusGrid.IsEnabled = !IsLock;

                _root.DataContext = this.GraphicsRadius;

                _radius.LostFocus += IntegerUpDown_LostFocus;

                BindRadiusUse();
                BindRadiusType();
                // The label text is set only by this handler, never directly in OnApplyTemplate.
                _radiusType.SelectionChanged += _radiusType_SelectionChanged;
                BindRadius();
            }

            base.OnApplyTemplate();
        }

        void _radiusType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // The Line type shows the angle caption; every other type shows the radius caption.
            if (this.GraphicsRadius.RadiusType == RadiusType.Line)
            {
                _textBlock.Text = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Themes.RadiusAngle}");

            }
            else
                _textBlock.Text = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Themes.RadiusR}");
        }

        /// <summary>
        /// An emptied radius input is filled with its Minimum on losing focus.
        /// </summary>
        private void IntegerUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
            IntegerUpDown integerUpDown = sender as IntegerUpDown;
            if (integerUpDown != null && integerUpDown.Text == "")
            {
                integerUpDown.Text = integerUpDown.Minimum.ToString();
            }
        }

        private void BindRadiusUse()
        {
            // The path is the name taken from GraphicsRadius's registered property, so a rename
            // there carries over; two-way writes the check state back.
            _radiusUse.SetBinding(CheckBox.IsCheckedProperty, new Binding(GraphicsRadius.UseRadiusProperty.Name) { Mode = BindingMode.TwoWay });
            // Unchecking the use-radius box collapses the radius grid through the visibility
            // converter.
            _radiusGrid.SetBinding(Grid.VisibilityProperty, new Binding(){
                Source = _radiusUse,
                 Path = new PropertyPath(CheckBox.IsCheckedProperty),
                Mode = BindingMode.TwoWay,
                Converter = new BoolToVisibilityConverter()
            });
        }

        private void BindRadiusType()
        {
            // The combo is editable only while the use-radius box is checked.
            _radiusType.SetBinding(ComboBox.IsEnabledProperty, new Binding("IsChecked") { Source = _radiusUse });
            _radiusType.SetBinding(ComboBox.ItemsSourceProperty, new Binding() { Source = GraphicsRadiusItems });
            // Items display their Value and are selected by Key, which is matched two-way against
            // the radius type.
            _radiusType.DisplayMemberPath = "Value";
            _radiusType.SelectedValuePath = "Key";
            _radiusType.SetBinding(ComboBox.SelectedValueProperty, new Binding(GraphicsRadius.RadiusTypeProperty.Name) { Mode = BindingMode.TwoWay });
        }

        private void BindRadius()
        {
            _radius.SetBinding(IntegerUpDown.IsEnabledProperty, new Binding("IsChecked") { Source = _radiusUse });
            _radius.SetBinding(IntegerUpDown.ValueProperty, new Binding(GraphicsRadius.RadiusProperty.Name) { Mode = BindingMode.TwoWay });
            // values[0] is the radius type from the DataContext and values[1] is this control's
            // RadiusMaximun; the converter combines them into the input's Maximum.
            MultiBinding mb = new MultiBinding() { Mode = BindingMode.OneWay, Converter = new MaximunRadiusConverter() };
            mb.Bindings.Add(new Binding(GraphicsRadius.RadiusTypeProperty.Name));
            mb.Bindings.Add(new Binding(RadiusMaximunProperty.Name) { Source = this });
            _radius.SetBinding(IntegerUpDown.MaximumProperty, mb);
        }

        /// <summary>
        /// Single value: Line gives int.MaxValue, Radius gives 1023, anything else gives null.
        /// Multi value: null counts as int.MaxValue and the result is the minimum with
        /// RadiusMaximun, e.g. Radius with 500 gives 500, Radius with the default gives 1023, Line
        /// with 500 gives 500.
        /// </summary>
        private class MaximunRadiusConverter : IValueConverter, IMultiValueConverter
        {
            #region IValueConverter 成员

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (value is RadiusType)
                {
                    switch ((RadiusType)value)
                    {
                        case RadiusType.Line:
                            return int.MaxValue;
                        case RadiusType.Radius:
                            return 1023;
                    }
                }

                return null;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotImplementedException();
            }

            #endregion

            #region IMultiValueConverter 成员

            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                object typeMaximun = Convert(values[0], targetType, parameter, culture);
                int typeLimit = typeMaximun is int ? (int)typeMaximun : int.MaxValue;
                int radiusLimit = (int)values[1];

                return Math.Min(typeLimit, radiusLimit);
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotImplementedException();
            }

            #endregion
        }
    }
}
