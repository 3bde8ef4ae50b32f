/*
 * Maps the scale page's Minimum and Maximum locating frames to the matching controls and passes
 * the rest of the work to LocateOnViewLoaded.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Scale;

namespace FenviDor.Components.Parts.DataBlockPart
{
    public partial class DataBlockScaleView : ILocator
    {
        public DataBlockScaleView()
        {
            InitializeComponent();
        }

        #region ILocator Members

        public Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<Error> errorCallback)
        {
            // The lambda defers reading the Minimum and Maximum fields until LocateOnViewLoaded
            // invokes it. Any other frame has no control in this map.
            return locatingContext.LocateOnViewLoaded(token, errorCallback, this,
                () =>
                new Dictionary<IdentityLocationFrame, FrameworkElement>
                    {
                       {DataBlockScaleLocationTable.Minimum, Minimum},
                                                       {DataBlockScaleLocationTable.Maximum, Maximum}
                    }
                );
        }

        #endregion
    }
}
