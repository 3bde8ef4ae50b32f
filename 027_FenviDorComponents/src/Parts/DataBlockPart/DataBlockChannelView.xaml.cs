/*
 * Answers locate requests for the channel view. When the next frame names a channel's samples
 * count or start address, it switches on highlighting for the Collection element and finishes at
 * once. Any other frame goes to LocateOnViewLoaded, which gets a map of the Minimum, Collection
 * and Maximum frames to their controls.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Torvoto.Presentation.Behaviors;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel;
using FenviDor.Locating;
using Csla.Xaml;
using Torvoto.Obdetor.Commons.Windows.Behaviors;
using Torvoto.Services;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Components.Parts.DataBlockPart
{
    public partial class DataBlockChannelView : ILocator
    {
        public DataBlockChannelView()
        {
            InitializeComponent();
        }

        #region ILocator Members

        public Task Locate(LocatingContext locatingContext, CancellationToken token,
            System.Action<Error> errorCallback)
        {
            // The frame is only inspected here; LocateOnViewLoaded receives the context as it is.
            LocationFrame frame = locatingContext.Peek();
            // Neither of these frames has an entry in the map below, so the list holding the
            // channel items is highlighted as a whole.
            if (frame == DataBlockChannelLocationTable.SamplesCount ||
                frame == DataBlockChannelLocationTable.StartAddress)
            {
                BehaviorBase<HighlightElementBehavior, FrameworkElement>.SetIsEnabled(this.Collection, true);
                // The task is already complete, so this path does not wait for the view to load.
                return TaskExtensions.FromResult();
            }

            // The map is built inside a lambda, so the named element fields are read only when
            // LocateOnViewLoaded invokes it.
            return locatingContext.LocateOnViewLoaded(token, errorCallback, this,
                () =>
                    new Dictionary<IdentityLocationFrame, FrameworkElement>
                        {
                            {DataBlockChannelLocationTable.Minimum, Minimum},
                            {DataBlockChannelLocationTable.Collection, Collection},
                            {DataBlockChannelLocationTable.Maximum, Maximum}
                        }
                );
        }

        #endregion
    }
}
