/*
 * Code-behind for the data sampling configuration view, which also acts as a locator, so a
 * locating request can be routed to the grid of data samples.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Locating;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Markup;

namespace FenviDor.HMI
{
    /// <summary>
    /// DataSampleConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class DataSampleConfigView : UserControl,ILocator
    {
        public DataSampleConfigView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token,
            Action<Error> errorCallback)
        {
            // The map is built inside a lambda, so it is created only when the helper asks for it;
            // the DataSamples frame resolves to grdDataSample.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, grdDataSample, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
				{
					{ DataSampleConfigLocationTable.DataSamples, grdDataSample},
				});
        }
    }
}
