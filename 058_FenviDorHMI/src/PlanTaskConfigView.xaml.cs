/*
 * The code-behind for the plan-task list view. As an ILocator, it maps the PlanTaskInfos location
 * frame to the PlanTaskInfos control and defers locating until the view has loaded.
 */
using System;
using System.Collections.Generic;
using System.Net.Mime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Threading.Tasks;
using System.Threading;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations.PlanTask;
using FenviDor.Locating;

namespace FenviDor.HMI
{
    /// <summary>
    /// PlanTaskConfigView.xaml 的交互逻辑 
    /// </summary>
    public partial class PlanTaskConfigView : ILocator
    {
        public PlanTaskConfigView()
        {
            InitializeComponent();
        }

        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // PlanTaskInfos is passed both as the element whose load is awaited and as the target
            // for its location frame. The dictionary is supplied through a factory.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, PlanTaskInfos, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {PlanTaskConfigLocationTable.PlanTaskInfos, PlanTaskInfos},
            });
        }
    }
}
