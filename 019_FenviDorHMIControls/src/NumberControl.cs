/*
 * Edits a NumberInfo that holds either a constant or a variable address. Outside design mode,
 * OnApplyTemplate looks up the template parts, and Bind wires each one to this control's
 * dependency properties. Every binding is sourced on the control itself, so callers set NumberInfo
 * and the limits here rather than on the parts. The type drop-down writes NumberInfo.Type, and the
 * visibility of both the constant editor and the variable panel follows that value. Locate lets
 * the locating service find the variable selector once the view has loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Number;
using FenviDor.HMI.Controls.Converters;
using FenviDor.Models.HMI;
using Microsoft.Windows.Controls;
using Csla.Xaml;
using System.Threading;
using FenviDor.Locating;

namespace FenviDor.HMI.Controls
{
    [TemplatePart(Name = "PART_NumberTypeCollection", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_Constant", Type = typeof(NumericUpDown))]
    [TemplatePart(Name = "PART_VariableGroupPanel", Type = typeof(Panel))]
    [TemplatePart(Name = "PART_Variable", Type = typeof(SmartAddressSelector))]
    public class NumberControl : Control, ILocator
    {
        #region Fields

        /// <summary>
        /// Template parts; each stays null if the template lacks it, and Bind skips any that are
        /// missing.
        /// </summary>
        private ComboBox _NumberTypeCollection;
        private NumericUpDown _Constant;
        private PropertyStatus _VariablePropertyStatus;
        private SmartAddressSelector _Variable;
        private Panel _VariableGroupPanel;

        /// <summary>
        /// Bound two-way with the constant editor's IsSourceChanging, so either side can change it.
        /// </summary>
        public static readonly DependencyProperty IsSourceChangingProperty = DependencyProperty.Register(
            "IsSourceChanging", typeof(Boolean), typeof(NumberControl), new FrameworkPropertyMetadata(Torvoto.Boxes.False));

        /// <summary>
        /// The edited value; the parts bind through paths that start at NumberInfo, so their
        /// bindings have no source value while it is null.
        /// </summary>
        public static readonly DependencyProperty NumberInfoProperty = DependencyProperty.Register(
            "NumberInfo", typeof(NumberInfo), typeof(NumberControl), new UIPropertyMetadata());

        /// <summary>
        /// Passed one way to the constant editor; defaults to Decimal.
        /// </summary>
        public static readonly DependencyProperty DataTypeProperty = DependencyProperty.Register(
            "DataType", typeof(DataType), typeof(NumberControl), new UIPropertyMetadata(DataType.Decimal));

        /// <summary>
        /// The minimum and maximum defaults span the full double range, so the constant is
        /// unbounded until they are set.
        /// </summary>
        public static readonly DependencyProperty MinimunConstantProperty = DependencyProperty.Register(
            "MinimunConstant", typeof(double), typeof(NumberControl), new PropertyMetadata(Double.MinValue));

        public static readonly DependencyProperty MaximunConstantProperty = DependencyProperty.Register(
            "MaximunConstant", typeof(double), typeof(NumberControl), new PropertyMetadata(Double.MaxValue));

        /// <summary>
        /// Passed one way to the constant editor's DefaultValue; defaults to 0.
        /// </summary>
        public static readonly DependencyProperty DefaultValueConstantProperty = DependencyProperty.Register(
            "DefaultValueConstant", typeof(double), typeof(NumberControl), new PropertyMetadata(0d));

        /// <summary>
        /// Nullable with a default of 1; it feeds the constant editor's Increment one way.
        /// </summary>
        public static readonly DependencyProperty VariableIncrementProperty = DependencyProperty.Register(
            "VariableIncrement", typeof(double?), typeof(NumberControl), new UIPropertyMetadata(1d));

        /// <summary>
        /// Registered under the name DataTypeCase while the CLR wrapper is VariableDataTypeCase;
        /// Bind refers to it through the property object, so that name difference does not affect
        /// those bindings.
        /// </summary>
        public static readonly DependencyProperty VariableDataTypeCaseProperty = DependencyProperty.Register(
            "DataTypeCase", typeof(DataTypeCase), typeof(NumberControl), new UIPropertyMetadata(DataTypeCase.Decimal));

        /// <summary>
        /// Passed one way to the variable selector; defaults to true.
        /// </summary>
        public static readonly DependencyProperty IsCheckRuleProperty = DependencyProperty.Register(
            "IsCheckRule", typeof(bool), typeof(NumberControl), new PropertyMetadata(true));

        #endregion Fields

        #region Properties

        public bool IsSourceChanging
        {
            get { return (bool)GetValue(IsSourceChangingProperty); }
            set { SetValue(IsSourceChangingProperty, value); }
        }

        public NumberInfo NumberInfo
        {
            get { return (NumberInfo)GetValue(NumberInfoProperty); }
            set { SetValue(NumberInfoProperty, value); }
        }

        public DataType DataType
        {
            get { return (DataType)GetValue(DataTypeProperty); }
            set { SetValue(DataTypeProperty, value); }
        }

        public double MinimunConstant
        {
            get { return (double)GetValue(MinimunConstantProperty); }
            set { SetValue(MinimunConstantProperty, value); }
        }

        public double MaximunConstant
        {
            get { return (double)GetValue(MaximunConstantProperty); }
            set { SetValue(MaximunConstantProperty, value); }
        }

        public double DefaultValueConstant
        {
            get { return (double)GetValue(DefaultValueConstantProperty); }
            set { SetValue(DefaultValueConstantProperty, value); }
        }

        public double? VariableIncrement
        {
            get { return (double?)GetValue(VariableIncrementProperty); }
            set { SetValue(VariableIncrementProperty, value); }
        }

        public DataTypeCase VariableDataTypeCase
        {
            get { return (DataTypeCase)GetValue(VariableDataTypeCaseProperty); }
            set { SetValue(VariableDataTypeCaseProperty, value); }
        }

        public Boolean IsCheckRule
        {
            get { return (Boolean)GetValue(IsCheckRuleProperty); }
            set { SetValue(IsCheckRuleProperty, value); }
        }

        #endregion Properties

        #region Construction

        static NumberControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumberControl), new FrameworkPropertyMetadata(typeof(NumberControl)));
        }

        #endregion Construction

        #region Override Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // In the designer no parts are looked up and nothing is bound.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _NumberTypeCollection = GetTemplateChild("PART_NumberTypeCollection") as ComboBox;
                _Constant = GetTemplateChild("PART_Constant") as NumericUpDown;
                _Variable = GetTemplateChild("PART_Variable") as SmartAddressSelector;
                _VariableGroupPanel = GetTemplateChild("PART_VariableGroupPanel") as Panel;

                Bind();
            }
        }

        #endregion Override Methods

        #region Methods

        private void Bind()
        {
            // One converter instance serves both visibility bindings; its ConverterParameter,
            // Constant or Variable, names the NumberType that each bound part stands for.
            var var2Visibility = new EnumToVisibilityConverter<NumberType>();

            if (_NumberTypeCollection != null)
            {
                // Items are key/value pairs: the value is the shown text, and the key is the
                // SelectedValue, written two-way to NumberInfo.Type.
                _NumberTypeCollection.ItemsSource = AddressSelector.ConstantOrVariable(NumberType.Constant, NumberType.Variable);
                _NumberTypeCollection.DisplayMemberPath = "Value";
                _NumberTypeCollection.SelectedValuePath = "Key";
                _NumberTypeCollection.SetBinding(ComboBox.SelectedValueProperty, new Binding("NumberInfo.Type") { Source = this, Mode = BindingMode.TwoWay });
            }

            if (_Constant != null)
            {
                _Constant.SetBinding(DataInputBox<double>.IsSourceChangingProperty, new Binding("IsSourceChanging") { Source = this, Mode = BindingMode.TwoWay });
                _Constant.SetBinding(DataInputBox<double>.DataTypeProperty, new Binding("DataType") { Source = this, Mode = BindingMode.OneWay });
                // Two-way, so values typed or spun in the editor are written into
                // NumberInfo.Constant.
                _Constant.SetBinding(NumericUpDown.ValueProperty, new Binding("NumberInfo.Constant") { Source = this, Mode = BindingMode.TwoWay });
                // Visibility follows NumberInfo.Type, so a type picked in the drop-down switches
                // between this editor and the variable panel.
                _Constant.SetBinding(ItemsControl.VisibilityProperty, new Binding("NumberInfo.Type") { Source = this, Mode = BindingMode.OneWay, Converter = var2Visibility, ConverterParameter = "Constant" });
                // Bound by DependencyProperty rather than by a path string; the increment, limits
                // and default follow the control's properties one way.
                _Constant.SetBinding(NumericUpDown.IncrementProperty, new Binding { Source = this, Mode = BindingMode.OneWay, Path = new PropertyPath(VariableIncrementProperty) });
                _Constant.SetBinding(NumericUpDown.MaximumProperty, new Binding { Source = this, Mode = BindingMode.OneWay, Path = new PropertyPath(MaximunConstantProperty) });
                _Constant.SetBinding(NumericUpDown.MinimumProperty, new Binding { Source = this, Mode = BindingMode.OneWay, Path = new PropertyPath(MinimunConstantProperty) });
                _Constant.SetBinding(NumericUpDown.DefaultValueProperty, new Binding { Source = this, Mode = BindingMode.OneWay, Path = new PropertyPath(DefaultValueConstantProperty) });
            }

            if (_VariableGroupPanel != null)
            {
                _VariableGroupPanel.SetBinding(ItemsControl.VisibilityProperty, new Binding("NumberInfo.Type") { Source = this, Mode = BindingMode.OneWay, Converter = var2Visibility, ConverterParameter = "Variable" });
            }

            if (_Variable != null)
            {
                // One way: NumberInfo.Variable is shown in the selector, but this binding writes
                // no address chosen there back into NumberInfo.
                _Variable.SetBinding(SmartAddressSelector.AddressProperty, new Binding("NumberInfo.Variable") { Source = this, Mode = BindingMode.OneWay });
                _Variable.SetBinding(SmartAddressSelector.DataTypeCaseProperty, new Binding { Path = new PropertyPath(VariableDataTypeCaseProperty), Source = this, Mode = BindingMode.OneWay });
                _Variable.SetBinding(SmartAddressSelector.IsCheckRuleProperty, new Binding { Path = new PropertyPath(IsCheckRuleProperty), Source = this, Mode = BindingMode.OneWay });
            }
        }

        /// <summary>
        /// Forwards to the constant editor, so it may only be called after OnApplyTemplate has
        /// found PART_Constant.
        /// </summary>
        public void UpdateValidSpinDirection()
        {
            _Constant.UpdateValidSpinDirection();
        }

        #endregion Methods

        #region ILocator Members
        [NotNull]
        public Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, [NotNull] Action<Error> errorCallback)
        {
            // The lambda reads _Variable when the helper invokes it, so it picks up the part that
            // OnApplyTemplate assigned; the token and the error callback are passed through
            // unchanged.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
            new Dictionary<IdentityLocationFrame, FrameworkElement> { { NumberLocationTable.Variable, _Variable } });
        }

        #endregion
    }
}
