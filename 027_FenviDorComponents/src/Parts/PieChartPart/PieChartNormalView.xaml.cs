/*
 * WPF code-behind for the pie chart's general settings view. Locate hands off to
 * LocatingHelper.LocateOnViewLoaded with a callback. The callback maps the Address and
 * CommandOperationAddress location frames onto the same-named elements of this view.
 */
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.PieChartPart;
using FenviDor.Locating;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.PieChartPart
{
    /// <summary>
    /// PieChartNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class PieChartNormalView : UserControl,ILocator
    {
        public PieChartNormalView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
            {
                // Built inside the callback, so the named elements are read only when
                // LocatingHelper invokes it.
                return new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {PieChartLocationTable.Address, Address},
                    {PieChartLocationTable.CommandOperationAddress, CommandOperationAddress}
                };
            });
        }
    }
}
