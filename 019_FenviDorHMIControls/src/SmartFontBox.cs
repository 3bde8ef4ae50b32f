/*
 * Templated control that edits one FontInfo value through three optional template parts: a
 * font-name selector, a size selector and a color picker. OnApplyTemplate looks up the parts by
 * name and binds each one to a sub-property of FontInfo, with this control as the binding source.
 * A missing part is skipped. In design mode no part is looked up or bound. ColorPickerHidden only
 * controls whether the color picker is shown.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Torvoto.Controls;
using FenviDor.HMI.Controls.Converters;
using FenviDor.Models.HMI;
using Binding = System.Windows.Data.Binding;
using ComboBox = System.Windows.Controls.ComboBox;
using UserControl = System.Windows.Controls.UserControl;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// The part names here must match the names looked up in OnApplyTemplate, or that editor stays
    /// unbound.
    /// </summary>
    [TemplatePart(Name = "PART_FontSelector", Type = typeof(Selector))]
    [TemplatePart(Name = "PART_SizeSelector", Type = typeof(Selector))]
    [TemplatePart(Name = "PART_ColorPicker", Type = typeof(ColorPicker))]
    public class SmartFontBox : Control
    {

        private Selector _FontSelector;
        private Selector _SizeSelector;
        private ColorPicker _ColorPicker;

        public static readonly DependencyProperty FontInfoProperty =
            DependencyProperty.Register("FontInfo", typeof(FontInfo), typeof(SmartFontBox));

        public static readonly DependencyProperty ColorPickerHiddenProperty =
           DependencyProperty.Register("ColorPickerHidden", typeof(Boolean), typeof(SmartFontBox));

        /// <summary>
        /// Points the default style key at this type, so the control takes its template from the
        /// theme style registered for SmartFontBox.
        /// </summary>
        static SmartFontBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SmartFontBox),
                new FrameworkPropertyMetadata(typeof(SmartFontBox)));
        }
        public FontInfo FontInfo
        {
            get { return (FontInfo)GetValue(FontInfoProperty); }
            set { SetValue(FontInfoProperty, value); }
        }

        public bool ColorPickerHidden
        {
            get { return (bool)GetValue(ColorPickerHiddenProperty); }
            set { SetValue(ColorPickerHiddenProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Leaves the parts unbound in a designer, so the font list is never fetched there.
            if(DesignerProperties.GetIsInDesignMode(this))
                return;
            _FontSelector = GetTemplateChild("PART_FontSelector") as Selector;
            _SizeSelector = GetTemplateChild("PART_SizeSelector") as Selector;
            _ColorPicker = GetTemplateChild("PART_ColorPicker")as ColorPicker;
            SetFontSelectorBinding();
            SetSizeSelectorrBinding();
            SetColorPickerBinding();
        }
        private void SetFontSelectorBinding()
        {
            if (_FontSelector == null)
                return;
            // Each font item is a key/value pair: SelectedValue stores the Key in
            // FontInfo.FontName, while the list shows the Value.
            _FontSelector.ItemsSource = FontNameCollection.Fetch();
            _FontSelector.SelectedValuePath = "Key";
            _FontSelector.DisplayMemberPath = "Value";
            // Binding through the path "FontInfo.FontName" rather than to a captured FontInfo
            // keeps the selector working when FontInfo is replaced. TwoWay writes the user's pick
            // back into the model.
            _FontSelector.SetBinding(Selector.SelectedValueProperty,
               new Binding("FontInfo.FontName")
                   {
                       Source = this,
                       Mode = BindingMode.TwoWay,
                   });
            _FontSelector.SetBinding(ToolTipProperty,
               new Binding("FontInfo.FontName")
               {
                   Source = this,
                   Mode = BindingMode.OneWay,
               });
            // The same font name also feeds NullSelectionContent, so the text can still appear
            // when the name matches no key in the list.
            _FontSelector.SetBinding(TolerantComboBox.NullSelectionContentProperty,
                new Binding("FontInfo.FontName")
                    {
                        Source = this,
                        Mode = BindingMode.OneWay,
                    });
        }
        private void SetSizeSelectorrBinding()
        {
            if (_SizeSelector == null)
                return;
            // No SelectedValuePath is set, so SelectedValue is the size item itself and must equal
            // FontInfo.FontSize to show as selected.
            _SizeSelector.ItemsSource = new FontSizeCollection();
            _SizeSelector.SetBinding(Selector.SelectedValueProperty,
                new Binding("FontInfo.FontSize")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay
                });
        }
        private void SetColorPickerBinding()
        {
            if (_ColorPicker == null)
                return;
            // The inverse converter maps ColorPickerHidden true to a non-visible picker and false
            // to a visible one.
            this._ColorPicker.SetBinding(VisibilityProperty,
            new Binding("ColorPickerHidden")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay,
                    Converter = new Torvoto.Obdetor.Commons.Windows.Converters.InverseBooleanVisibilityConverter()
                });
            this._ColorPicker.NullOperationVisibility = Visibility.Collapsed;

            // Two-way binding writes the picked color straight into FontInfo.FontColor.
            this._ColorPicker.SetBinding(ColorPicker.SelectedColorProperty,
           new Binding("FontInfo.FontColor")
           {
               Source = this,
               Mode = BindingMode.TwoWay
           });
        }
    }
}
