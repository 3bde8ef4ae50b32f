/*
 * Lets the locating system drill into a bit switch action dialog. The view consumes one identity
 * frame. When that frame names the address setting, it forwards the rest of the locating request
 * to the view model's address editor once this view has loaded.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Caliburn.Micro;

using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Services.Fs;

using LocationFrame = FenviDor.Locating.LocationFrame;
using NotExpectedLocationFrameException = FenviDor.Locating.NotExpectedLocationFrameException;
using NotRecognizedLocationFrameException = FenviDor.Locating.NotRecognizedLocationFrameException;

namespace FenviDor.Hmi.Components.Parts.Switch.BitSwitchAction {
    /// <summary>
    /// BitSwitchActionView.xaml 的交互逻辑
    /// </summary>
    public partial class BitSwitchActionView : UserControl, ILocator {
        public BitSwitchActionView() {
            this.InitializeComponent();
        }

        /// <inheritdoc />
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback) {
            var vm = DataContext as BitSwitchActionViewModel;
            // An empty frame queue throws, since there is nothing here for the request to point
            // at.
            if (!locatingContext.HasFrame)
                throw new NotExpectedLocationFrameException("bit switch action should have frames.");

            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == Hmi.Models.Components.Parts.SwitchNew.SwitchSettingsLocationTable.Address) {
                return MessageLoop.InvokeAsync(() => {
                    if (vm != null) {
                        // Locating is deferred until this view has loaded, so the address editor
                        // exists before it is asked to locate. With no view model, the invoked
                        // action does nothing.
                        Caliburn.Micro.View.ExecuteOnLoad(this, (e, arg) => {
                            vm.AddressView.Locate(locatingContext, token, errorCallback);
                        });
                    }
                });
            }

            // Any frame other than the address entry is rejected.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
