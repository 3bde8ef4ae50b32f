using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// Edits a PLC control's trigger condition (058's PLC control dialog shows one per function): the
    /// condition kind, the bit trigger mode with its auto reset, and the condition list, which is shown
    /// only for the kind Condition. Each template part is optional.
    /// </summary>
    [TemplatePart(Name = "PART_ConditionTypeItems", Type = typeof(Selector))]
    [TemplatePart(Name = "PART_TriggerModeItems", Type = typeof(Selector))]
    [TemplatePart(Name = "PART_IsAutoReset", Type = typeof(ToggleButton))]
    [TemplatePart(Name = "PART_ConditionGrid", Type = typeof(ConditionGrid))]
    public class PLCTriggerConditionBox : Control
    {
        public static readonly DependencyProperty PLCTriggerConditionInfoProperty =
            DependencyProperty.Register("PLCTriggerConditionInfo", typeof(PLCTriggerConditionInfo), typeof(PLCTriggerConditionBox),
                new PropertyMetadata(null, (d, e) => ((PLCTriggerConditionBox)d).OnInfoChanged(e)));

        private ConditionGrid _conditionGrid;

        static PLCTriggerConditionBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PLCTriggerConditionBox),
                new FrameworkPropertyMetadata(typeof(PLCTriggerConditionBox)));
        }

        public PLCTriggerConditionInfo PLCTriggerConditionInfo
        {
            get { return (PLCTriggerConditionInfo)GetValue(PLCTriggerConditionInfoProperty); }
            set { SetValue(PLCTriggerConditionInfoProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            Bind(GetTemplateChild("PART_ConditionTypeItems") as Selector, Enum.GetValues(typeof(PLCTriggerConditionType)),
                PLCTriggerConditionInfo.ConditionProperty.Name);
            Bind(GetTemplateChild("PART_TriggerModeItems") as Selector, Enum.GetValues(typeof(TriggerMode)),
                PLCTriggerConditionInfo.TriggerModeProperty.Name);
            var isAutoReset = GetTemplateChild("PART_IsAutoReset") as ToggleButton;
            if (isAutoReset != null)
                isAutoReset.SetBinding(ToggleButton.IsCheckedProperty, InfoBinding(PLCTriggerConditionInfo.IsAutoResetProperty.Name));
            _conditionGrid = GetTemplateChild("PART_ConditionGrid") as ConditionGrid;
            if (_conditionGrid != null)
                _conditionGrid.SetBinding(ConditionGrid.GraphicsVisibilityConditionCollectionProperty,
                    InfoBinding(PLCTriggerConditionInfo.ConditionControlsProperty.Name));
            UpdateConditionGridVisibility();
        }

        private void Bind(Selector selector, Array items, string propertyName)
        {
            if (selector == null)
                return;
            selector.ItemsSource = items;
            selector.SetBinding(Selector.SelectedItemProperty, InfoBinding(propertyName));
        }

        private Binding InfoBinding(string propertyName)
        {
            return new Binding(PLCTriggerConditionInfoProperty.Name + "." + propertyName) { Source = this, Mode = BindingMode.TwoWay };
        }

        private void OnInfoChanged(DependencyPropertyChangedEventArgs e)
        {
            var oldInfo = e.OldValue as PLCTriggerConditionInfo;
            if (oldInfo != null)
                oldInfo.PropertyChanged -= Info_PropertyChanged;
            var newInfo = e.NewValue as PLCTriggerConditionInfo;
            if (newInfo != null)
                newInfo.PropertyChanged += Info_PropertyChanged;
            UpdateConditionGridVisibility();
        }

        private void Info_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PLCTriggerConditionInfo.ConditionProperty.Name)
                UpdateConditionGridVisibility();
        }

        private void UpdateConditionGridVisibility()
        {
            if (_conditionGrid == null)
                return;
            var info = PLCTriggerConditionInfo;
            _conditionGrid.Visibility = info != null && info.Condition == PLCTriggerConditionType.Condition
                ? Visibility.Visible
                : Visibility.Collapsed;
        }
    }
}
