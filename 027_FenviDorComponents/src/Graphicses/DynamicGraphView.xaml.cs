/*
 * Code-behind for the dynamic-graph tab. Its only logic is the ILocator implementation, which
 * passes LocateOnViewLoaded a factory mapping DynamicGraphLocationTable.ControlAddress to the
 * ControlAddress control.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FenviDor.Asynchronous;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// Interaction logic for DynamicGraphView.xaml
    /// </summary>
    public partial class DynamicGraphView : ILocator
    {
        public DynamicGraphView()
        {
            InitializeComponent();
        }

        #region ILocator 成员

        public Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<Error> errorCallback)
        {
            // The dictionary is built inside a lambda, so the named control is read only when the
            // locating context invokes it, not when Locate runs.
            return locatingContext.LocateOnViewLoaded(token,
                                                      errorCallback,
                                                      this,
                                                      () => new System.Collections.Generic.Dictionary<IdentityLocationFrame, FrameworkElement>
                                                                {
                                                                    {DynamicGraphLocationTable.ControlAddress, ControlAddress}
                                                                }
                               );
        }

        #endregion
    }
}
