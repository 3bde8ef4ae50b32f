/*
 * Code-behind for the control-settings panel, which lets a location request bring one of its
 * fields into view. Locate reads the frame at the head of the locating context and selects the
 * matching tab of NotificationTablControl. It then hands over to LocatingHelper.LocateOnViewLoaded
 * with a map from location frames to the elements to find. Fields of the "after" group are
 * searched under AfterItem, and all other fields are searched under the whole control.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Locating;


namespace FenviDor.Components.Parts
{
    /// <summary>
    /// ControlSettingsPropertyView.xaml 的交互逻辑
    /// </summary>
    public partial class ControlSettingsPropertyView : UserControl, ILocator
    {
        public ControlSettingsPropertyView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Peek leaves the frame in the context. If the head is not an IdentityLocationFrame,
            // the cast gives null, which matches none of the comparisons below, so the lookup
            // falls to the final call and the selected tab is left unchanged.
            var identityLocationFrame = locatingContext.Peek() as IdentityLocationFrame;

            if (identityLocationFrame == ControlSettingsPropertyLocationTable.AfterBitAddress
                || identityLocationFrame == ControlSettingsPropertyLocationTable.AfterWordAddress
                || identityLocationFrame == ControlSettingsPropertyLocationTable.TriggerMacroAfter)
            {
                // The second tab (index 1) is selected before the lookup so that its fields exist
                // in the visual tree. SetCurrentValue changes the index without replacing any
                // binding on SelectedIndex.
                NotificationTablControl.SetCurrentValue(Selector.SelectedIndexProperty, 1);

                // The map is passed as a factory, so the dictionary is only built when the helper
                // asks for it.
                return LocatingHelper.LocateOnViewLoaded(locatingContext,
                    token,
                    errorCallback,
                    AfterItem,
                    () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                    {
                        {ControlSettingsPropertyLocationTable.AfterBitAddress, AfterBitAddress},
                        {ControlSettingsPropertyLocationTable.AfterWordAddress, AfterWordAddress},
                        {ControlSettingsPropertyLocationTable.TriggerMacroAfter, TriggerMacroAfter},
                    });
            }

            // Every other field is on the panel itself or on the first tab, so it is looked up
            // once this control has loaded; the first tab is selected again for its fields.
            if (identityLocationFrame == ControlSettingsPropertyLocationTable.BeforeBitAddress
                || identityLocationFrame == ControlSettingsPropertyLocationTable.BeforeWordAddress
                || identityLocationFrame == ControlSettingsPropertyLocationTable.TriggerMacroBefore)
                NotificationTablControl.SetCurrentValue(Selector.SelectedIndexProperty, 0);
            // Frames for the condition, visibility, audio and keyboard fields reach this call with
            // no tab change.
            return LocatingHelper.LocateOnViewLoaded(locatingContext,
                token,
                errorCallback,
                this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {ControlSettingsPropertyLocationTable.ConditionsCanbe, rbConditionEnabled},
                    {ControlSettingsPropertyLocationTable.GraphicsVisibilityCondition, GraphicsVisibilityCondition},
                    {ControlSettingsPropertyLocationTable.AudioSelecter, AudioSelector},
                    {ControlSettingsPropertyLocationTable.BeforeBitAddress, BeforeBitAddress},
                    {ControlSettingsPropertyLocationTable.BeforeWordAddress, BeforeWordAddress},
                    {ControlSettingsPropertyLocationTable.TriggerMacroBefore, TriggerMacroBefore},
                    {ControlSettingsPropertyLocationTable.KeyboardId, KeyboardId},
                }
                );
        }
    }
}
