/*
 * Locates inside the word switch action view on the UI message loop. An Address frame is consumed
 * here and sent to the address view once the view has loaded; any other frame stays in the context
 * for the word switch action part, which is called after the next layout update.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using FenviDor.Hmi.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    public partial class WordSwitchActionView : ILocator
    {
        public WordSwitchActionView()
        {
            InitializeComponent();
        }

        public Task Locate(Hmi.Locating.LocatingContext locatingContext,
          CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            // When the data context is not a WordSwitchActionViewModel, the returned task still
            // runs but locates nothing.
            var dataContext = DataContext as WordSwitchActionViewModel;

            if (!locatingContext.HasFrame)
                throw new FenviDor.Locating.NotExpectedLocationFrameException("word switch action should have frames.");

            // Peeks first, so a non-address frame stays queued for the nested locator.
            if (locatingContext.Peek<FenviDor.Locating.IdentityLocationFrame>() ==
                Models.Components.Parts.SwitchNew.SwitchSettingsLocationTable.Address)
            {
                locatingContext.Dequeue<FenviDor.Locating.IdentityLocationFrame>();
                return MessageLoop.InvokeAsync(() =>
                {
                    if (dataContext != null)
                        Caliburn.Micro.View.ExecuteOnLoad(this, (sender, e) =>
                          dataContext.AddressView.Locate(locatingContext, token, errorCallback));
                });
            }

            return MessageLoop.InvokeAsync(() =>
            {
                if (dataContext != null)
                    Caliburn.Micro.View.ExecuteOnLayoutUpdated(this, (sender, e) =>
                      dataContext.WordSwitchAction.Locate(locatingContext, token, errorCallback));
            });
        }
    }
}
