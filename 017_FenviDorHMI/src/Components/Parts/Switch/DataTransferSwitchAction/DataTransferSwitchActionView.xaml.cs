/*
 * Code-behind for the data-transfer switch dialog that routes a locating request to the right
 * field. It peeks at the next identity frame. The transfer count frame is resolved against an
 * element in this view. The transfer capacity, source address and target address frames are
 * removed, and the rest of the context is passed to the matching child view model exposed by the
 * DataContext. A request with no frames, or with a frame it does not know, throws.
 */
namespace FenviDor.Hmi.Components.Parts.Switch.DataTransferSwitchAction
{
    using Asynchronous;
    using Caliburn.Micro;
    using Locating;
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using FenviDor.Locating;
    using FenviDor.Hmi.Locating;
    using FenviDor.Services.Fs;
    using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
    using SwitchSettingsLocationTable = FenviDor.Hmi.Models.Components.Parts.SwitchNew.SwitchSettingsLocationTable;

    public partial class DataTransferSwitchActionView : ILocator
    {
        public DataTransferSwitchActionView()
        {
            this.InitializeComponent();
        }

        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            // The DataContext is read once, at call time. The deferred delegates below use this
            // captured value even if the DataContext changes before they run.
            DataTransferSwitchActionViewModel dataContext = base.DataContext as DataTransferSwitchActionViewModel;
            if (!locatingContext.HasFrame)
            {
                // This view cannot resolve a request that has no frame, so an empty context is
                // rejected at once.
                throw new NotExpectedLocationFrameException("bit switch action should have frames.");
            }
            // The frame is peeked, so it stays in the context. Each branch then decides whether to
            // consume it.
            IdentityLocationFrame frame = locatingContext.Peek<IdentityLocationFrame>();
            if (frame == SwitchSettingsLocationTable.TransferCount)
            {
                // Transfer count is handled here, after the view loads, by mapping that frame to
                // the named TranferWordView element; the frame is not dequeued first.
                return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, delegate
                {
                    var dictionary = new System.Collections.Generic.Dictionary<IdentityLocationFrame, FrameworkElement>();
                    dictionary.Add(SwitchSettingsLocationTable.TransferCount, TranferWordView);
                    return dictionary;
                });
            }
            if (frame == SwitchSettingsLocationTable.TransferCapacity)
            {
                // Removing this frame before delegating gives the child view model a context that
                // starts at the frames below transfer capacity.
                locatingContext.Dequeue<IdentityLocationFrame>();
                return MessageLoop.InvokeAsync(delegate
                {
                    if (dataContext != null)
                    {
                        // The capacity view is located only after a layout update. If the
                        // DataContext is not the expected view model, the task still completes but
                        // nothing is located.
                        View.ExecuteOnLayoutUpdated(this, delegate
                        {
                            dataContext.TranferWordView.Locate(locatingContext, token, errorCallback);
                        });
                    }
                });
            }
            if (frame == SwitchSettingsLocationTable.SourceAddress)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                return MessageLoop.InvokeAsync(delegate
                {
                    if (dataContext != null)
                    {
                        // The source address view is located once this view has loaded.
                        View.ExecuteOnLoad(this, delegate
                        {
                            dataContext.SourceAddressView.Locate(locatingContext, token, errorCallback);
                        });
                    }
                });
            }
            if (frame == SwitchSettingsLocationTable.TargetAddress)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                return MessageLoop.InvokeAsync(delegate
                {
                    if (dataContext != null)
                    {
                        // Same as source address, but delegated to the target address view model.
                        View.ExecuteOnLoad(this, delegate
                        {
                            dataContext.TargetAddressView.Locate(locatingContext, token, errorCallback);
                        });
                    }
                });
            }
            // Any other frame is reported as unrecognized, so new fields need their own branch
            // here.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }

}
