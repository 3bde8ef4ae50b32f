/*
 * Resolves locate requests for the data block's normal settings view. It maps six locating frames
 * to their named controls through LocateOnViewLoaded, and passes a factory so the element fields
 * are read only when that call invokes it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.DataBlockPart
{
    public partial class DataBlockNormalView : ILocator
    {
        public DataBlockNormalView()
        {
            InitializeComponent();
        }

        #region ILocator Members

        public Task Locate(LocatingContext locatingContext, CancellationToken token,
            System.Action<Error> errorCallback)
        {
            // Fails early on a null context, before LocateOnViewLoaded is called.
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            // Only these six frames have controls here. Matching a frame to its control is left to
            // LocateOnViewLoaded.
            return locatingContext.LocateOnViewLoaded(token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                          {
                              {DataBlockNormalLocationTable.ModeBoxInfo, ModeBoxInfo},
                              {DataBlockNormalLocationTable.StopControl, StopControl},
                              {DataBlockNormalLocationTable.ClearControl, ClearControl},
                              {DataBlockNormalLocationTable.CursorVisibility, CursorVisibility},
                              {DataBlockNormalLocationTable.RegisterControlZoom, RegisterControlZoom},
                              {DataBlockNormalLocationTable.CursorDataArea, CursorDataArea}
                          }
                );
        }

        #endregion
    }
}
