/*
 * Code-behind for the lamp tab of closed shapes. As an ILocator, it gives the locating context,
 * through LocateOnViewLoaded, a map from the two lamp location frames to the address and
 * word-address controls.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using FenviDor;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// LampForClosedGraphView.xaml 的交互逻辑
    /// </summary>
    public partial class LampForClosedGraphView : ILocator
    {
        public LampForClosedGraphView()
        {
            InitializeComponent();
        }

        #region ILocator 成员

        public Task Locate(FenviDor.Hmi.Locating.LocatingContext locatingContext, CancellationToken token, System.Action<Asynchronous.Error> errorCallback)
        {
            // The map is built inside the lambda, so the named controls are read when the locating
            // context invokes it rather than when Locate is called.
            return locatingContext.LocateOnViewLoaded(token,
                                                      errorCallback,
                                                      this,
                () => new System.Collections.Generic.Dictionary<IdentityLocationFrame, FrameworkElement>
                        {
                            { LampLocationTable.ControlAddress, address },
                            { LampLocationTable.ControlWordAddress, Wordaddress }
                        }
                );
        }

        #endregion

    }
}
