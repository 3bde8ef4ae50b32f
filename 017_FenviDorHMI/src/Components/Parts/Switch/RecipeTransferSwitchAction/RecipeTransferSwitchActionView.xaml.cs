/*
 * Code-behind for the recipe transfer switch action view, implementing ILocator so that a locating
 * request can be routed to a specific control on it. Locate peeks at the next identity frame and
 * branches on it. For the address and notify address frames, it removes the frame and, on the
 * message loop once the view has loaded, passes the remaining context on to the matching
 * SmartAddressViewModel held by the view model in DataContext. For the recipe ID and PLC address
 * frames, it lets LocatingHelper target RecipeCbo or PlcAddressView after the view loads. Any
 * other frame throws.
 */
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Locating;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.Switch.RecipeTransferSwitchAction
{
    /// <summary>
    /// RecipeTransferSwitchActionView.xaml 的交互逻辑
    /// </summary>
    public partial class RecipeTransferSwitchActionView:ILocator
    {
        public RecipeTransferSwitchActionView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token,
            Action<Error> errorCallback)
        {
            // A locating context with no frames cannot name a control here, so it is rejected
            // before anything is peeked.
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("bit switch action should have frames.");
            }

            // If DataContext is not this view model, vm is null and the two address branches
            // finish without locating anything.
            var vm = DataContext as RecipeTransferSwitchActionViewModel;

            // Peek leaves the frame in the context; only the address branches dequeue it before
            // handing the rest of the context to a child view.
            var frame = locatingContext.Peek<IdentityLocationFrame>();
            if (frame == SwitchSettingsLocationTable.Address)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                return FenviDor.Services.Fs.MessageLoop.InvokeAsync(() =>

                {
                    if (vm != null)
                    {
                        // Delays the nested Locate until this view has loaded, so the child
                        // address view is in place when it receives the context.
                        Caliburn.Micro.View.ExecuteOnLoad(this, (sender, e) =>
                        {
                            vm.PlcAddressView.Locate(locatingContext, token, errorCallback);
                        });
                    }
                });
            }
            else if (frame == SwitchSettingsLocationTable.NotifyAddress)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                return FenviDor.Services.Fs.MessageLoop.InvokeAsync(() =>

                {
                    if (vm != null)
                    {
                        Caliburn.Micro.View.ExecuteOnLoad(this, (sender, e) =>
                        {
                            vm.NotifyAddressView.Locate(locatingContext, token, errorCallback);
                        });
                    }
                });
            }
            else if (frame==SwitchSettingsLocationTable.RecipeId)
            {
                // Maps the recipe ID frame to the recipe combo box, and LocatingHelper handles it
                // once the view is loaded.
                return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                    () =>
                        new
                        System.Collections.Generic.Dictionary
                            <IdentityLocationFrame, System.Windows.FrameworkElement>
                        {
                            {
                                SwitchSettingsLocationTable.RecipeId, RecipeCbo
                            }

                        });
            }
            else if (frame == SwitchSettingsLocationTable.PlcAddress)
            {
                // Maps the PLC address frame to the PlcAddressView element instead of delegating
                // to the child view model as the address branch does.
                return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                    () =>
                        new System.Collections.Generic.Dictionary<IdentityLocationFrame, System.Windows.FrameworkElement>
                        {
                            {
                                SwitchSettingsLocationTable.PlcAddress, PlcAddressView
                            }

                        });
            }


            // Any frame not matched above is reported with the frame itself in the exception.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
