/*
 * Ties this property view into the locating system. When asked to locate, it gives the shared
 * helper this view and a factory that maps each data-sample location frame to the control on this
 * form that shows it.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Locating;

namespace FenviDor.HMI
{
    /// <summary>
    /// DataSamplePropertyView.xaml 的交互逻辑
    /// </summary>   
    public partial class DataSamplePropertyView : UserControl, ILocator
    {
        public DataSamplePropertyView()
        {
            InitializeComponent();
            
        }
        
        /// <summary>
        /// The map is built inside a lambda, so the dictionary and its element fields are read only
        /// when the helper invokes it. Keys and control names differ: StartingAddress goes to
        /// CommandOperationAddress, WordSmartAddress to WordAdd, and TriggerConditionInfo to TB.
        /// </summary>
        public Task Locate(Hmi.Locating.LocatingContext locatingContext, CancellationToken token, System.Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            
            return LocatingHelper.LocateOnViewLoaded(locatingContext,  token,  errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>()
            {
                {DataSampleConfigLocationTable.StartingAddress,CommandOperationAddress},                
                {DataSampleConfigLocationTable.PauseAddress,PauseAddress},
                {DataSampleConfigLocationTable.ClearAddress,ClearAddress},
                {DataSampleConfigLocationTable.EffectiveWindowsId,EffectiveWindowsId},                
                {DataSampleConfigLocationTable.WordSmartAddress,WordAdd},
                {DataSampleConfigLocationTable.BitSmartAddress,BitAdd},
                {DataSampleConfigLocationTable.TriggerConditionInfo,TB},
                {DataSampleConfigLocationTable.HistoryDataSaveInfo,HistoryDataSaveInfo}

            });
        }        
    }
}
