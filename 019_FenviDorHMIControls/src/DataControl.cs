using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using FenviDor.Hmi;
using FenviDor.HMI.Controls.Converters;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// Edits the DataInfo in its DataContext: a constant, or a device address. The combo box writes DataInfo.Type,
    /// and that type decides whether the constant box or the variable panel is visible. Missing template parts are
    /// skipped.
    /// </summary>
    [TemplatePart(Name = "PART_NumberTypeCollection", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_Constant", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_VariableGroupPanel", Type = typeof(Panel))]
    [TemplatePart(Name = "PART_Variable", Type = typeof(SmartAddressSelector))]
    public class DataControl : Control
    {
        static DataControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DataControl), new FrameworkPropertyMetadata(typeof(DataControl)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            var type2Visibility = new EnumToVisibilityConverter<NumberType>();
            var numberTypes = GetTemplateChild("PART_NumberTypeCollection") as ComboBox;
            if (numberTypes != null)
            {
                numberTypes.ItemsSource = AddressSelector.ConstantOrVariable(NumberType.Constant, NumberType.Variable);
                numberTypes.DisplayMemberPath = "Value";
                numberTypes.SelectedValuePath = "Key";
                numberTypes.SetBinding(ComboBox.SelectedValueProperty, new Binding("Type") { Mode = BindingMode.TwoWay });
            }

            var constant = GetTemplateChild("PART_Constant") as TextBox;
            if (constant != null)
            {
                constant.SetBinding(TextBox.TextProperty, new Binding("Constant") { Mode = BindingMode.TwoWay });
                constant.SetBinding(VisibilityProperty, new Binding("Type") { Converter = type2Visibility, ConverterParameter = "Constant" });
            }

            var variablePanel = GetTemplateChild("PART_VariableGroupPanel") as Panel;
            if (variablePanel != null)
            {
                variablePanel.SetBinding(VisibilityProperty, new Binding("Type") { Converter = type2Visibility, ConverterParameter = "Variable" });
            }

            var variable = GetTemplateChild("PART_Variable") as SmartAddressSelector;
            if (variable != null)
            {
                variable.SetBinding(SmartAddressSelector.AddressProperty, new Binding("Variable") { Mode = BindingMode.OneWay });
            }
        }
    }
}
