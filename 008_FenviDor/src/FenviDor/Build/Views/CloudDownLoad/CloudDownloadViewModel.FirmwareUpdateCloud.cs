/*
 * Runs the screen's view-loaded handling, then awaits the view model's initialisation and turns
 * any failure into a localised network error message.
 */
using System;
using Caliburn.Micro;
using FenviDor.Services;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        #region sync BoxConfig

        #region commond

        /// <summary>
        /// HMI update cloud module info.
        /// </summary>
        /// <param name="view">The view.</param>
        public async void FirmwareUpdateCloud(object view)
        {
            base.OnViewLoaded(view);
            try
            {
                // Because the method is async void, the caller cannot observe exceptions, so this
                // catch is where Init failures get handled.
                await this.Init();
            }
            catch (Exception)
            {
                // Every exception type shows this same message and its details are discarded.
                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.Network.malfunction.please.try.again.later}"), null);
            }
        }
        
        #endregion

        #endregion
    }
}
