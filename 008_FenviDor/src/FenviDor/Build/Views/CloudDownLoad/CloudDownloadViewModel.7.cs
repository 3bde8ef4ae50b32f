/*
 * Runs HandlePropertyChanged on the view, then awaits InitializeAsync and shows a localized
 * network-failure message if it throws.
 */
using System;
using Caliburn.Micro;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        #region Methods

        #region Actions
        public async void LoadHwidAsync(object view)
        {
            // Runs outside the try, so exceptions here are not caught below.
            HandlePropertyChanged(view);
            try
            {
                await InitializeAsync();
            }
            catch(Exception)
            {
                // The exception details are discarded; only the resolved resource string is shown.
                FenviDor.Services.Fs.MessageService.Show(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Network.malfunction.please.try.again.later}"), null);
            }
        }
        #endregion

        #endregion
    }
}
