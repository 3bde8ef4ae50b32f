/*
 * Code-behind for the trigger-and-break view, which lets the locating service find its named
 * fields. Locate hands LocatingHelper a factory that maps each TriggerAndBreakLocationTable frame
 * to the control showing it, and the helper uses it once the view has loaded.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using FenviDor.Locating;

#endregion

namespace FenviDor.Components.Parts.TimerPart
{
    public partial class TimerTriggerAndBreakView : ILocator
    {
        public TimerTriggerAndBreakView()
        {
            InitializeComponent();
        }

        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            // The factory is a lambda, so the four controls are read when the helper invokes it,
            // not when Locate is called.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary <IdentityLocationFrame, FrameworkElement> {
                {TriggerAndBreakLocationTable.RepeatFrequency, RepeatFrequency},
                {TriggerAndBreakLocationTable.TriggerBitAddress, TriggerBitAddress},
                {TriggerAndBreakLocationTable.TriggerWordAddress, TriggerWordAddress},
                {TriggerAndBreakLocationTable.StatusRegisterAddress, StatusRegisterAddress},
            });
        }
    }
}
