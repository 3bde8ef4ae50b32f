/*
 * Templated WPF control that edits a StringInfo, which is either fixed text or a register-based
 * variable. After its template is applied, outside design mode, it looks up its named parts and
 * binds them in code to its own StringInfo property. A combo box picks the type, a text box edits
 * the constant, and a panel, a property status and an address selector show the variable.
 * Visibility for the text box and panel comes from the type through a converter. FixedLength,
 * StringTrimMode and UpdateTextTrigger tune the text box, and changing the trigger rebinds its
 * text. Parts missing from a template are skipped.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;
using FenviDor.Components.Parts.VideoMediaPart.DataSource;
using FenviDor.Components.Converter;
using System.ComponentModel;
using FenviDor.HMI.Controls;
using Torvoto.Obdetor.Commons.Windows.Behaviors;
using System.Windows.Input;
using Csla.Xaml;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// These part names must match the x:Name values in the control's template, or the lookups
    /// below return null.
    /// </summary>
    [TemplatePart(Name = "PART_NumberTypeCollection", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_Constant", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_VariableGroupPanel", Type = typeof(Panel))]
    [TemplatePart(Name = "PART_VariablePropertyStatus", Type = typeof(PropertyStatus))]
    [TemplatePart(Name = "PART_Variable", Type = typeof(SmartAddressSelector))]
    public class StringControl : Control
    {
        static StringControl()
        {
            // Makes WPF look up the default style by the StringControl type, which is where the
            // template with the named parts comes from.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StringControl), new FrameworkPropertyMetadata(typeof(StringControl)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // In design mode no parts are looked up and nothing is bound, so no list is fetched.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // The "as" casts give null for a part that is missing or of the wrong type; Bind
                // checks each part before use.
                this.cbStringTypeCollection = GetTemplateChild("PART_NumberTypeCollection") as ComboBox;
                this.tbConstant = GetTemplateChild("PART_Constant") as TextBox;
                this.psVariable = GetTemplateChild("PART_VariablePropertyStatus") as PropertyStatus;
                this.sasVariable = GetTemplateChild("PART_Variable") as SmartAddressSelector;
                this.panelVariableGroup = GetTemplateChild("PART_VariableGroupPanel") as Panel;

                Bind();
            }
        }

        private void Bind()
        {
            // One converter serves both visibility bindings; each passes the name of a
            // StringInfoType member as its parameter.
            EnumVisibilityHiddenConverter visibilityConverter = new EnumVisibilityHiddenConverter();

            if (cbStringTypeCollection != null)
            {
                // Items are name/value pairs: the combo box shows Value and writes the selected
                // Key into StringInfo.Type two-way.
                cbStringTypeCollection.ItemsSource = FenviDor.Components.Parts.VideoMediaPart.DataSource.StringInfoTypeNameValueCollection.Fetch();
                cbStringTypeCollection.DisplayMemberPath = "Value";
                cbStringTypeCollection.SelectedValuePath = "Key";
                // Every path here starts at this control, so assigning a new StringInfo updates
                // all of these bindings.
                cbStringTypeCollection.SetBinding(Selector.SelectedValueProperty, new Binding("StringInfo.Type") { Source = this, Mode = BindingMode.TwoWay });
            }
            if (tbConstant != null)
            {
                BindConstantText();
                tbConstant.SetBinding(TextBox.VisibilityProperty, new Binding("StringInfo.Type") { Source = this, Mode = BindingMode.OneWay, Converter = visibilityConverter, ConverterParameter = "Fixed" });
                // FixedLength defaults to 0, which a WPF TextBox treats as no length limit.
                tbConstant.SetBinding(TextBox.MaxLengthProperty, new Binding() { Source = this, Mode = BindingMode.OneWay, Path = new PropertyPath(FixedLengthProperty) });
                tbConstant.SetBinding(TextBoxLostFocusTrimStringBehavior.TrimModeProperty, new Binding() { Source = this, Mode = BindingMode.OneWay, Path = new PropertyPath(StringTrimModeProperty) });
                TextBoxAutoToolTipBehavior.SetIsEnabled(tbConstant, true);
                // Enter pushes the text to the source at once, which matters when
                // UpdateTextTrigger is LostFocus.
                tbConstant.KeyUp += new KeyEventHandler(tbConstant_KeyUp);
            }
            if (panelVariableGroup != null)
            {
                panelVariableGroup.SetBinding(Panel.VisibilityProperty, new Binding("StringInfo.Type") { Source = this, Mode = BindingMode.OneWay, Converter = visibilityConverter, ConverterParameter = "RegisterSetup" });
            }
            if (psVariable != null)
            {
                // One-way: this binding only shows the variable and writes nothing back.
                psVariable.SetBinding(PropertyStatus.PropertyProperty, new Binding("StringInfo.Variable") { Source = this, Mode = BindingMode.OneWay });
            }
            if (sasVariable != null)
            {
                sasVariable.SetBinding(SmartAddressSelector.AddressProperty, new Binding("StringInfo.Variable") { Source = this, Mode = BindingMode.OneWay });
            }
        }

        private void BindConstantText()
        {
            // Called from Bind and again when UpdateTextTrigger changes; SetBinding replaces any
            // text binding already present.
            tbConstant.SetBinding(TextBox.TextProperty, new Binding("StringInfo.Constant") { Source = this, Mode = BindingMode.TwoWay, 
                UpdateSourceTrigger = UpdateTextTrigger
            });
        }

        void tbConstant_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The handler is attached only to tbConstant, so the sender is that text box.
                BindingExpression bindingExpression = (sender as TextBox).GetBindingExpression(TextBox.TextProperty);
                if (bindingExpression != null)
                {
                    bindingExpression.UpdateSource();
                }
            }
        }

        #region Dependency Properties
        /// <summary>
        /// Has no default value, so the bindings resolve to nothing until a StringInfo is assigned.
        /// </summary>
        public static readonly DependencyProperty StringInfoProperty = DependencyProperty.Register("StringInfo",
            typeof(StringInfo), typeof(StringControl));
          

        public StringInfo StringInfo
        {
            get { return (StringInfo)GetValue(StringInfoProperty); }
            set { SetValue(StringInfoProperty, value); }
        }

        /// <summary>
        /// Defaults to 0, which leaves the text box without a length limit.
        /// </summary>
        public static readonly DependencyProperty FixedLengthProperty = DependencyProperty.Register("FixedLength",
            typeof(int), typeof(StringControl)); 

        /// <summary>
        /// 字符串的恒定长度
        /// </summary>
        public int FixedLength
        {
            get { return (int)GetValue(FixedLengthProperty); }
            set { SetValue(FixedLengthProperty, value); }
        }

        public static readonly DependencyProperty StringTrimModeProperty = DependencyProperty.Register("StringTrimMode", 
            typeof(TextBoxStringTrimMode), 
            typeof(StringControl),
             new UIPropertyMetadata(TextBoxStringTrimMode.None));

        /// <summary>
        /// 字符串去空格方式
        /// </summary>
        public TextBoxStringTrimMode StringTrimMode
        {
            get { return (TextBoxStringTrimMode)GetValue(StringTrimModeProperty); }
            set { SetValue(StringTrimModeProperty, value); }
        }

        /// <summary>
        /// Defaults to PropertyChanged. The callback rebinds only after the template has been
        /// applied and a text binding exists; before that, Bind reads the current value.
        /// </summary>
        public static readonly DependencyProperty UpdateTextTriggerProperty = DependencyProperty.Register("UpdateTextTrigger",
            typeof(UpdateSourceTrigger), typeof(StringControl), new UIPropertyMetadata(UpdateSourceTrigger.PropertyChanged, (d, e) =>
            {
                StringControl control = d as StringControl;
                if (control != null && control.tbConstant != null)
                {
                    BindingExpression bindingExpression = control.tbConstant.GetBindingExpression(TextBox.TextProperty);
                    if (bindingExpression != null)
                    {
                        // Replaces the live binding with one that uses the new trigger.
                        control.BindConstantText();
                    }
                }
            }));

        /// <summary>
        /// 字符串更新至变量的时机，默认为："PropertyChanged"（当文本框文字变更时立即变更变量中的字符串）；设置为："LostFocus"则需要文本框失去焦点时，才会更新至变量中
        /// </summary>
        public UpdateSourceTrigger UpdateTextTrigger
        {
            get { return (UpdateSourceTrigger)GetValue(UpdateTextTriggerProperty); }
            set { SetValue(UpdateTextTriggerProperty, value); }
        }
        #endregion

        /// <summary>
        /// Template parts; they stay null until OnApplyTemplate runs outside design mode, and any
        /// of them can stay null.
        /// </summary>
        ComboBox cbStringTypeCollection;
        TextBox tbConstant;
        PropertyStatus psVariable;
        SmartAddressSelector sasVariable;
        Panel panelVariableGroup;
    }
}
