/*
 * Code-behind of the localized-text editor view; as a locator it passes a locating request on to
 * the text library selector of its view model. The work is dispatched to the UI message loop and
 * deferred until the view has loaded. If DataContext is not a LocalizedTextsViewModel, the
 * returned task completes without locating anything.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Components.Common.LocalizedLanguage
{
    /// <summary>
    /// LocalizedTextsView.xaml 的交互逻辑
    /// </summary>
    public partial class LocalizedTextsView : ILocator
    {
        public LocalizedTextsView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // DataContext is read on the calling thread, before the dispatch.
            var localizedTextsViewModel = DataContext as LocalizedTextsViewModel;
            return MessageLoop.InvokeAsync(() =>
            {
                if (localizedTextsViewModel != null)
                {
                    // ExecuteOnLoad runs the handler at once if the view is already loaded,
                    // otherwise on its Loaded event; the selector's Locate task is not awaited.
                    Caliburn.Micro.View.ExecuteOnLoad(this, (sender, e)=>
                    {
                        localizedTextsViewModel.TextLibrarySelectorView.Locate(locatingContext, token, errorCallback);
                    });
                }
            });
        }
    }
}
