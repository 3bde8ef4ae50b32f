/*
 * WPF view for the macro selector that also answers locating requests. It passes
 * LocatingHelper.LocateOnViewLoaded a callback that builds a map from location frames to its
 * controls only when the helper asks for it. The only mapped frame is the macro id, which points
 * at MacroInfoBox.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Models.Components.Common.LocationTableForScreen;
using FenviDor.Hmi.Locating;
using System.Collections.Generic;
using FenviDor.Locating;
using FenviDor.Asynchronous;
using System.Threading.Tasks;
using System.Threading;

namespace FenviDor.Hmi.Components.Common.Macro
{
    /// <summary>
    /// MacroSelectorView.xaml 的交互逻辑
    /// </summary>
    public partial class MacroSelectorView : UserControl, ILocator
    {
        public MacroSelectorView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
            {
                return new Dictionary<IdentityLocationFrame, FrameworkElement>() {
                    { MacroSelectorLocationTable.MacroId, MacroInfoBox}
                };
            });
        }
    }
}
