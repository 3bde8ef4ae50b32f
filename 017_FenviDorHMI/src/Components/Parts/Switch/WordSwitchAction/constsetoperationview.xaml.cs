/*
 * Code-behind for the set-constant view that, besides building its XAML, answers locate requests
 * once the view has loaded.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    /// <summary>
    /// ConstSetOperationView.xaml 的交互逻辑
    /// </summary>
    public partial class ConstSetOperationView : UserControl, ILocator
    {
        public ConstSetOperationView()
        {
            this.InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is supplied as a callback instead of being built now. It pairs the
            // ConstString frame, which ConstSetOperationViewModel leaves queued, with this view's
            // ContentAddressView element.
            return locatingContext.LocateOnViewLoaded(token, errorCallback, this, () =>
            {
                return new System.Collections.Generic.Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {WordSwitchActionLocationTable.ConstString, this.ContentAddressView}
                };
            });
        }
    }
}
