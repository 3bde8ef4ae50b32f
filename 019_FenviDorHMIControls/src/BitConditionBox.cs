/*
 * Edits one BitConditionInfo: the trigger mode in a combo box and the auto-reset flag in a check
 * box. The list of trigger modes is fetched in the constructor. OnApplyTemplate then finds the
 * template parts and binds both inputs two-way to BitConditionInfo through this control. Changing
 * the combo box selection shows or hides the auto-reset box depending on whether the mode is
 * Stable. In design mode nothing is fetched or wired.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using FenviDor.Hmi;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Controls
{
    [TemplatePart(Name = "PART_Root", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_TriggerModeTypeItems", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_IsAutoReset", Type = typeof(CheckBox))]
    public class BitConditionBox : Control
    {
        private Grid _root;
        private ComboBox _triggerModeTypeItems;
        private CheckBox _isAutoReset;
        /// <summary>
        /// Source of the combo box items; it stays null in design mode.
        /// </summary>
        private TriggerModeItems TriggerModeItems;

        public static readonly DependencyProperty BitConditionInfoProperty =
            DependencyProperty.Register("BitConditionInfo", typeof(BitConditionInfo), typeof(BitConditionBox));

        public BitConditionInfo BitConditionInfo
        {
            get { return (BitConditionInfo) GetValue(BitConditionInfoProperty); }
            set { SetValue(BitConditionInfoProperty, value); }
        }

        static BitConditionBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BitConditionBox),
                new FrameworkPropertyMetadata(typeof(BitConditionBox)));
        }

        public BitConditionBox()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
                TriggerModeItems = TriggerModeItems.Fetch();
        }

        public override void OnApplyTemplate()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _root = GetTemplateChild("PART_Root") as Grid;
                _triggerModeTypeItems = GetTemplateChild("PART_TriggerModeTypeItems") as ComboBox;
                _isAutoReset = GetTemplateChild("PART_IsAutoReset") as CheckBox;
                // DataContext is assigned once from the current BitConditionInfo, so replacing
                // that property later does not update the root's context.
                _root.DataContext = BitConditionInfo;
                _triggerModeTypeItems.SetBinding(ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding
                {
                    Source = TriggerModeItems
                });
                // Items are shown by their Value, and the selected item's Key is what the
                // SelectedValue binding writes to TriggerMode.
                _triggerModeTypeItems.DisplayMemberPath = "Value";
                _triggerModeTypeItems.SelectedValuePath = "Key";
                BindTriggerMode();
                BindIsAutoReset();
                _triggerModeTypeItems.SelectionChanged += _triggerModeTypeItems_SelectionChanged;
            }
            base.OnApplyTemplate();
        }

        void _triggerModeTypeItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this != null)
            {
                // A Stable trigger mode collapses the auto-reset box; any other mode makes it
                // visible.
                _isAutoReset.Visibility = BitConditionInfo.TriggerMode == TriggerModeType.Stable
                    ? Visibility.Collapsed
                    : Visibility.Visible;
            }
        }


        private void BindTriggerMode()
        {
            // Without the combo box part, the trigger mode stays unbound.
            if (this._triggerModeTypeItems == null) return;
            _triggerModeTypeItems.SetBinding(Selector.SelectedValueProperty, new System.Windows.Data.Binding
            {
                Source = this,
                Path = new PropertyPath(string.Format("{0}.{1}", BitConditionInfoProperty.Name, BitConditionInfo.TriggerModeProperty.Name)),
                Mode = System.Windows.Data.BindingMode.TwoWay

            });
        }

        private void BindIsAutoReset()
        {
            // Without the check box part, the auto-reset flag stays unbound.
            if (this._isAutoReset == null) return;
            _isAutoReset.SetBinding(ToggleButton.IsCheckedProperty, new System.Windows.Data.Binding
            {
                Source = this,
                Path = new PropertyPath(string.Format("{0}.{1}", BitConditionInfoProperty.Name,
                    BitConditionInfo.IsAutoReverseProperty.Name)),
                Mode = System.Windows.Data.BindingMode.TwoWay
            });
        }
    }
}
