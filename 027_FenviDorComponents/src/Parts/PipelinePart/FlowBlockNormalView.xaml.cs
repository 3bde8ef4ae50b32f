using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.Locating;
using System.Threading;
using System.Threading.Tasks;

namespace FenviDor.Components.Parts.PipelinePart
{
    /// <summary>
    /// FlowBlockNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class FlowBlockNormalView : UserControl, ILocator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowBlockNormalView"/> class.
        /// </summary>
        public FlowBlockNormalView()
        {
            InitializeComponent();
        }

        #region Implementation of ILocator

        /// <summary>
        /// Locates item in view according to 'locating context' and return the locating result.
        /// </summary>
        /// <param name="locatingContext">locating context.</param>
        /// <param name="token">The cancellation token.</param>
        /// <param name="errorCallback">The error callback.</param>
        /// <returns>
        /// The locating task.
        /// </returns>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The dictionary is built lazily, after the view has loaded. Every key must point to a
            // control named in FlowBlockNormalView.xaml, or this code does not compile.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
                new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {FlowBlockNormalLocationTable.FlowAreaLength, FlowAreaLength},
                    {FlowBlockNormalLocationTable.FlowAreaWidth, FlowAreaWidth},
                    {FlowBlockNormalLocationTable.FlowDirAddress, FlowDirAddress},
                    {FlowBlockNormalLocationTable.TriggerConditions, TriggerConditions}
                });
        }

        #endregion
    }
}
