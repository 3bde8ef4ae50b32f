/*
 * Maps plan-task configuration location frames to the named controls of a partial WPF view. Locate
 * hands its context, token and error callback, the view itself and a factory for a
 * frame-to-control map to LocatingHelper.LocateOnViewLoaded, and returns the Task that helper
 * produces. The map has 15 pairs: the enable and start addresses, the execute infos, and the bit
 * address, byte address, setting value, macro, window and audio fields for both start and end.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using Csla.Xaml;
using FenviDor.Hmi.Locating;
using FenviDor.HMI.Controls;
using FenviDor.Locating;

namespace FenviDor.HMI
{
    /// <summary>
    /// 计划任务属性页面
    /// </summary>
    public partial class PlanTaskPropertyView : ILocator
    {
        public PlanTaskPropertyView()
        {
            // InitializeComponent creates the named controls that Locate puts in its map; before
            // it runs those fields are null.
            this.InitializeComponent();

        }
        
        public System.Threading.Tasks.Task Locate(FenviDor.Hmi.Locating.LocatingContext locatingContext, System.Threading.CancellationToken token, Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            // The map is passed as a lambda, so the control fields are read only when the helper
            // calls it. Every key must be distinct, or the collection initializer throws
            // ArgumentException when it runs.
            return FenviDor.Locating.LocatingHelper.LocateOnViewLoaded(
                locatingContext,
                token,
                errorCallback,
                this,
                        () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                        {{FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.EnableAddress, this.EnableAddress}, {FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.StartAddress, this.StartAddress}, {FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.ExcuteInfos, this.ExcuteInfos}, {FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.StartBitAddress, this.StartBitAddress}, {FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.StartByteAddress, this.StartByteAddress}, {FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.StartSettingValue, this.StartSettingValue}, {FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.StartMacroID, this.StartMacroID}, {FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.StartWindowId, this.StartWindowId}, {FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.StartAudioID, this.StartAudioID}, {FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.EndBitAddress, this.EndBitAddress}, {FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.EndByteAddress, this.EndByteAddress}, {FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.EndSettingValue, this.EndSettingValue}, {FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.EndMacroID, this.EndMacroID}, {FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.EndWindowId, this.EndWindowId}, {FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskConfigLocationTable.EndAudioID, this.EndAudioID}});
        }
    }
}
