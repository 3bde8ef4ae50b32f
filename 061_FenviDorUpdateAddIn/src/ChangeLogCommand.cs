/*
 * Downloads the change log into the config directory, shows it in an update-log window and then
 * deletes the local copy. The file name and the download folder depend on whether the build is
 * OEM, whether the product name contains "Preview", and whether the current language code is "zh".
 * A failed download is reported as a localized message and does not escape Run.
 */
#region

using System;
using System.IO;
using System.Net;
using Caliburn.Micro;
using ICSharpCode.Core;
using FenviDor.Options;
using FenviDor.Services.Fs;
using FenviDor.Update.AddIn.Update;

#endregion

namespace FenviDor.Update.AddIn
{
    public class ChangeLogCommand : AbstractMenuCommand
    {
        #region Public Methods

        /// <summary>
        ///     Executes a command
        /// </summary>
        public override void Run()
        {
            var cultureOptions = Torvoto.Infrastructure.IoC.Resolve<ICultureOptions>();
            // OEM builds always use ChangeLog.txt; otherwise a "zh" language code, compared
            // case-insensitively, selects the Chinese-named file.
            string filename = ProductInformation.IsOem
                                  ? "ChangeLog.txt"
                                  : cultureOptions.CurrentLanguage.Code.Equals("zh", StringComparison.InvariantCultureIgnoreCase)
                                        ? "更新日志.txt"
                                        : "ChangeLog.txt";
            // OEM builds download from a folder named after OemName; other builds pick the preview
            // or the regular package folder by the product name.
            string baseUri = !ProductInformation.IsOem
                                 ? ProductInformation.ProductName.Contains("Preview")
                                       ? "http://downloads.example/Preview/Packages/"
                                       : "http://downloads.example/v3/Packages/"
                                 : "http://oem.example/" + ProductInformation.OemName + "/Studio/Packages/";
            // The remote name follows the same choice as filename, so the download is saved under
            // the same name it has on the server.
            string uri = ProductInformation.IsOem
                             ? baseUri + "ChangeLog.txt"
                             : cultureOptions.CurrentLanguage.Code.Equals("zh", StringComparison.InvariantCultureIgnoreCase)
                                   ? baseUri + "更新日志.txt"
                                   : baseUri + "ChangeLog.txt";
            string fullname = Path.Combine(PropertyService.ConfigDirectory, filename);
            try
            {
                var webClient = new WebClient();
                webClient.DownloadFile(new Uri(uri), fullname);
            }
            catch (Exception)
            {
                ICSharpCode.Core.MessageService.ShowMessage(
                    FenviDor.Services.Fs.StringParser.Parse("${res:Update_DownloadLogFailed}"));
            }
            finally
            {
                // Runs whether or not the download succeeded; nothing is shown unless a file
                // exists at fullname.
                if (File.Exists(fullname))
                {
                    var viewModel = new UpdateLogViewModel(File.ReadAllText(fullname));
                    Torvoto.Infrastructure.IoC.Resolve<IWindowManager>()
                       .ShowWindow(viewModel, null, ViewSettingsProvider.GetWindowSettings("UpdateInformationView"));
                    // The text was read into the view model before the window opened, so removing
                    // the file does not change what is shown.
                    File.Delete(fullname);
                }
            }
        }

        #endregion
    }
}
