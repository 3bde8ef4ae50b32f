/*
 * Code-behind of the combined indicator editor; it maps locating frames to its address, invalid
 * input and status sections.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using FenviDor.Asynchronous;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Parts.Indicator.Combined
{
    /// <summary>
    /// IndicatorCombinedView.xaml 的交互逻辑
    /// </summary>
    public partial class IndicatorCombinedView
        : UserControl, ILocator
    {
        public IndicatorCombinedView()
        {
            InitializeComponent();
        }

        


        public Task Locate(LocatingContext locatingContext,
            CancellationToken token,
            Action<Error> errorCallback)
        {
            // The three frames map to AddressView, InvalidInputView and StatusView. Because the
            // table is created in a lambda, these elements are read only when LocatingHelper
            // invokes it with this control.
            return LocatingHelper.LocateOnViewLoaded(
                locatingContext, token, errorCallback, this,
                () =>
                    new Dictionary<IdentityLocationFrame, FrameworkElement>
                    {
                        {IndicatorCombinedLocationTable.Address, this.AddressView},
                        {IndicatorCombinedLocationTable.InvalidAddress, this.InvalidInputView},
                        {IndicatorCombinedLocationTable.Statuses, this.StatusView}
                    });
        }
    }
}
