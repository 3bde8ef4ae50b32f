/*
 * Code-behind of the status view; it lets the locating system reach its single condition element.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Parts.Indicator.Combined
{
    /// <summary>
    /// CombinedStatusView.xaml 的交互逻辑
    /// </summary>
    public partial class CombinedStatusView
        : UserControl, ILocator
    {
        public CombinedStatusView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext,
            CancellationToken token,
            Action<Error> errorCallback)
        {
            // The table is built inside a lambda, so ConditionView is read only when
            // LocatingHelper invokes it. The WordCondition frame is the only frame mapped here.
            return LocatingHelper.LocateOnViewLoaded(
                locatingContext, token, errorCallback, this,
                () =>
                    new Dictionary<IdentityLocationFrame, FrameworkElement>
                    {
                        {IndicatorCombinedLocationTable.WordCondition, ConditionView}
                    });
        }
    }
}
