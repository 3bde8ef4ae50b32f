/*
 * Templated control that edits a GraphicsArrow: a check box switches the arrow on or off, a panel
 * of further settings is shown only while it is on, and a selector picks the arrow style. Every
 * binding uses the control itself as Source, with a path through GraphicsArrow. Replacing the
 * GraphicsArrow value therefore retargets them without any change callback.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using FenviDor.GraphicsDesigner.Presentation.Media;
using System.Windows.Data;
using FenviDor.Components.Converter;
using FenviDor.GraphicsDesigner.Converters;

namespace FenviDor.Components
{
    /// <summary>
    /// Arrowの編集につかうコントロール
    /// </summary>
    [TemplatePart(Name = "PART_IsContentEnableCheckBox", Type = typeof(CheckBox))]
    [TemplatePart(Name = "PART_ContentPanel", Type = typeof(Panel))]
    [TemplatePart(Name = "PART_ArrowTypeSelector", Type = typeof(Selector))]
    public class GraphicsArrowBox : Control
    {
        CheckBox _IsContentEnableCheckBox;
        Panel _ContentPanel;
        Selector _ArrowTypeSelector;

        /// <summary>
        /// Arrowデータバインディングプロパティ
        /// </summary>
        public static readonly DependencyProperty GraphicsArrowProperty = DependencyProperty.Register("GraphicsArrow", typeof(GraphicsArrow), typeof(GraphicsArrowBox));

        /// <summary>
        /// Turns UseArrow into a Visibility value for the content panel's binding.
        /// </summary>
        BoolToVisibilityConverter _BooleanToVisibilityConverter = new BoolToVisibilityConverter();

        static GraphicsArrowBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GraphicsArrowBox), new FrameworkPropertyMetadata(typeof(GraphicsArrowBox)));
        }

        /// <summary>
        /// テンプレート適用
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Each Bind method returns early when its part is missing, so a template may leave out
            // any of the three parts.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _IsContentEnableCheckBox = GetTemplateChild("PART_IsContentEnableCheckBox") as CheckBox;
                _ContentPanel = GetTemplateChild("PART_ContentPanel") as Panel;
                _ArrowTypeSelector = GetTemplateChild("PART_ArrowTypeSelector") as Selector;

                BindIsContentEnableCheckBox();
                BindContentPanel();
                BindArrowTypeSelector();
            }
        }

        void BindIsContentEnableCheckBox()
        {
            if (_IsContentEnableCheckBox == null) return;
            _IsContentEnableCheckBox.SetBinding(
                CheckBox.IsCheckedProperty,
                new Binding("GraphicsArrow.UseArrow")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay
                });
        }

        void BindContentPanel()
        {
            if (_ContentPanel == null) return;
            // ContentControl.VisibilityProperty is the inherited UIElement.VisibilityProperty, so
            // it applies to the Panel; the binding is one way because the panel only follows
            // UseArrow.
            _ContentPanel.SetBinding(
                ContentControl.VisibilityProperty,
                new Binding("GraphicsArrow.UseArrow")
                {
                    Source = this,
                    Mode = BindingMode.OneWay,
                    Converter = this._BooleanToVisibilityConverter
                });
        }

        void BindArrowTypeSelector()
        {
            if (_ArrowTypeSelector == null) return;
            // The array order is the order shown in the selector, and an ArrowStyleType left out
            // of it cannot be picked here: the six styles a line's and a polyline's build encodes.
            _ArrowTypeSelector.ItemsSource = new ArrowStyleType[] {
                ArrowStyleType.CommonLeft,
                ArrowStyleType.CommonRight,
                ArrowStyleType.CommonBoth,
                ArrowStyleType.SolidLeft,
                ArrowStyleType.SolidRight,
                ArrowStyleType.SolidBoth
            };
            // Picking an entry writes that ArrowStyleType back to GraphicsArrow.ArrowStyle, and a
            // change to ArrowStyle moves the selection.
            _ArrowTypeSelector.SetBinding(Selector.SelectedItemProperty,
                new Binding("GraphicsArrow.ArrowStyle")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay
                });
        }

        /// <summary>
        /// Arrowデータバインディングプロパティ
        /// </summary>
        public GraphicsArrow GraphicsArrow
        {
            get { return (GraphicsArrow)GetValue(GraphicsArrowProperty); }
            set { SetValue(GraphicsArrowProperty, value); }
        }
    }
}
