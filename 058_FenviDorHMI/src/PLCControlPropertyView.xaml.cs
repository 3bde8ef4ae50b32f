/*
 * Code-behind for the PLC control property dialog, letting the locating system reach a single
 * field. Locate hands LocatingHelper this view together with a table that maps each location
 * identity to the control that shows it.
 */
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Asynchronous;
using FenviDor.Locating;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// PLCControlPropertyView.xaml 的交互逻辑
    /// </summary>
    public partial class PLCControlPropertyView : UserControl, ILocator
    {
        #region[Construction]

        public PLCControlPropertyView()
        {
            InitializeComponent();
        }
        #endregion

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is passed as a lambda and built only when LocateOnViewLoaded calls it, so
            // the named controls are read at that point. A field added to the dialog needs a
            // matching entry here before locating can reach it.
            return LocatingHelper.LocateOnViewLoaded(
                locatingContext, token, errorCallback,
                this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {PLCControlConfigLocationTable.EffectiveWindowsId, cmb_Windows},
                    {PLCControlConfigLocationTable.TriggerAddress, TriggerAddress},
                    {PLCControlConfigLocationTable.BGLightControlTriggerCondition, BGLightControlTriggerCondition},
                    {PLCControlConfigLocationTable.MacroID, MacroID},
                    {PLCControlConfigLocationTable.ProcessMacroTriggerCondition, ProcessMacroTriggerCondition},
                    {PLCControlConfigLocationTable.AudioID, AudioID},
                    {PLCControlConfigLocationTable.SoundControlTriggerCondition, SoundControlTriggerCondition},
                    {PLCControlConfigLocationTable.CaptureWindowAddress, CaptureWindowAddress},
                    {PLCControlConfigLocationTable.TriggerBitAddress, TriggerBitAddress},
                    {PLCControlConfigLocationTable.CaptureWindowId, CaptureWindowId},
                });
        }
    }
}
