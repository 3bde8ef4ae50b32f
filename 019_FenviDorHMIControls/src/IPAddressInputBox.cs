/*
 * Provides a templated WPF control for editing an IPAddressInputInfo that holds either a fixed
 * IPv4 address or a variable. A combo box selects the Type. An IPv4 text box edits Fixed through a
 * string converter. A panel holding a SmartAddressSelector and a CSLA PropertyStatus shows
 * Variable. Every binding uses the control itself as its source and reaches the info through the
 * IPAddressInputInfo dependency property. The bindings are made only in OnApplyTemplate and only
 * outside design mode. Any template part that is missing or of the wrong type is skipped. A null
 * IPAddressInputInfo is replaced with IPAddressInputInfo.Default, both when the template is
 * applied and whenever null is assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using FenviDor.Hmi;
using FenviDor.Models.HMI;
using FenviDor.HMI.Controls.Converters;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Locating;
using System.Windows.Data;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.IPAddressInput;
using Torvoto.Controls;
using FenviDor.Locating;

namespace FenviDor.HMI.Controls
{
    [TemplatePart(Name = "PART_NumberTypeCollection", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_Fixed", Type = typeof(IPv4TextBox))]
    [TemplatePart(Name = "PART_VariableGroupPanel", Type = typeof(Panel))]
    [TemplatePart(Name = "PART_VariablePropertyStatus", Type = typeof(Csla.Xaml.PropertyStatus))]
    [TemplatePart(Name = "PART_Variable", Type = typeof(SmartAddressSelector))]
    public class IPAddressInputBox : Control, ILocator
    {

        /// <summary>
        /// IP地址输入信息
        /// </summary>
        public static readonly DependencyProperty IPAddressInputInfoProperty =
            DependencyProperty.Register("IPAddressInputInfo", typeof(IPAddressInputInfo),
            typeof(IPAddressInputBox), new UIPropertyMetadata(null, IPAddressInputInfoPropertyChangedCallback));

        /// <summary>
        /// Template parts stay null until OnApplyTemplate runs, and also when the template lacks
        /// them or they have another type, so each use checks for null first.
        /// </summary>
        private ComboBox _NumberTypeCollection;
        private IPv4TextBox _Fixed;
        private Csla.Xaml.PropertyStatus _VariablePropertyStatus;
        private SmartAddressSelector _Variable;
        private Panel _VariableGroupPanel;

        static IPAddressInputBox()
        {
            // Points the default style key at this type, so the control takes its template from
            // the matching theme style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(IPAddressInputBox),
               new FrameworkPropertyMetadata(typeof(IPAddressInputBox)));
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // In the designer the control keeps its default, looks up no parts and makes no
            // bindings.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                //值设置默认值
                if (GetValue(IPAddressInputInfoProperty) == null)
                {
                    // The property's registered default is null, and WPF fires no change callback
                    // for a default value, so this check fills the value. SetCurrentValue keeps
                    // any binding that sets the property.
                    SetCurrentValue(IPAddressInputInfoProperty, IPAddressInputInfo.Default);
                }

                //控制器查找
                _NumberTypeCollection = this.GetTemplateChild("PART_NumberTypeCollection") as ComboBox;
                _Fixed = this.GetTemplateChild("PART_Fixed") as IPv4TextBox;
                _VariablePropertyStatus = this.GetTemplateChild("PART_VariablePropertyStatus") as Csla.Xaml.PropertyStatus;
                _Variable = this.GetTemplateChild("PART_Variable") as SmartAddressSelector;
                _VariableGroupPanel = this.GetTemplateChild("PART_VariableGroupPanel") as Panel;
                // Runs after all parts are fetched, because Bind reads every part field.
                Bind();
            }
        }


        private void Bind()
        {
            // One converter instance serves both visibility bindings. Each binding's
            // ConverterParameter names the input type its element belongs to.
            var enumConverter = new EnumToVisibilityConverter<IPAddressInputType>();
            var stringConvertor = new StringToIPAddressV4Convertor();

            if(_NumberTypeCollection != null)
            {
                // Items come from AddressSelector.ConstantOrVariable. The combo shows each item's
                // Value and writes its Key back to IPAddressInputInfo.Type through the two-way
                // binding.
                _NumberTypeCollection.ItemsSource = AddressSelector.ConstantOrVariable(IPAddressInputType.Fixed, IPAddressInputType.Variable);
                _NumberTypeCollection.DisplayMemberPath = "Value";
                _NumberTypeCollection.SelectedValuePath = "Key";
                var binding = new Binding("IPAddressInputInfo.Type") { Source = this, Mode = BindingMode.TwoWay };
                _NumberTypeCollection.SetBinding(ComboBox.SelectedValueProperty, binding);
            }

            if(_Fixed != null)
            {
                // UpdateSourceTrigger.PropertyChanged writes every edit of the address straight
                // back to Fixed instead of waiting for focus loss. The converter maps between the
                // stored string and the text box's address value.
                var fixedBinding = new Binding("IPAddressInputInfo.Fixed")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = stringConvertor
                };
                _Fixed.SetBinding(IPv4TextBox.AddressProperty, fixedBinding);

                // One-way, so this binding follows Type and never writes a visibility value back
                // to the info.
                var visibilityBinding = new Binding("IPAddressInputInfo.Type")
                {
                    Source = this,
                    Mode = BindingMode.OneWay,
                    Converter = enumConverter,
                    ConverterParameter = IPAddressInputType.Fixed
                };
                _Fixed.SetBinding(FrameworkElement.VisibilityProperty, visibilityBinding);
            }

            if (_VariableGroupPanel != null)
            {
                // Uses the same converter as the fixed box, but with Variable as its parameter.
                var binding = new Binding("IPAddressInputInfo.Type")
                {
                    Source = this,
                    Mode = BindingMode.OneWay,
                    Converter = enumConverter,
                    ConverterParameter = IPAddressInputType.Variable
                };

                _VariableGroupPanel.SetBinding(FrameworkElement.VisibilityProperty, binding);
            }

            //变量选择器
            if (_VariablePropertyStatus != null)
            {
                // Gives the PropertyStatus the Variable value, so it can show that property's CSLA
                // status.
                var binding = new Binding("IPAddressInputInfo.Variable")
                {
                    Source = this,
                    Mode = BindingMode.OneWay
                };
                _VariablePropertyStatus.SetBinding(Csla.Xaml.PropertyStatus.PropertyProperty, binding);
            }

            if (_Variable != null)
            {
                // One-way, so selecting an address in the selector does not change Variable
                // through this binding.
                var binding = new Binding("IPAddressInputInfo.Variable")
                {
                    Source = this,
                    Mode = BindingMode.OneWay
                };
                _Variable.SetBinding(SmartAddressSelector.AddressProperty, binding);
            }
        }
        /// <summary>
        /// 获取或者设置保存值
        /// </summary>
        public IPAddressInputInfo IPAddressInputInfo
        {
            get
            {
                return (IPAddressInputInfo)GetValue(IPAddressInputInfoProperty);
            }
            set 
            {
                SetValue(IPAddressInputInfoProperty, value);
            }
        }

        /// <summary>
        /// 源实体变更
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void IPAddressInputInfoPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Once a null value is assigned at runtime, it is swapped for Default. Code reading
            // IPAddressInputInfo after that point sees a non-null value.
            if (!DesignerProperties.GetIsInDesignMode(d))
            {
                if (e.NewValue == null)
                {
                    ((IPAddressInputBox)d).SetCurrentValue(e.Property, IPAddressInputInfo.Default);
                }
            }
        }

        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            // Only the variable selector is registered for locating. If the template had no
            // PART_Variable, the map holds null for that key.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement> { { IPAddressInputLocationTable.Variable, this._Variable } });
        }
    }
}
