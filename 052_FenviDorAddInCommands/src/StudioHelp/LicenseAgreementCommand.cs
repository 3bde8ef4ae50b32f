/*
 * Shows the license agreement text in a window. It picks a packaged source under the help
 * directory and an extracted file name under the config Help folder, choosing by OEM name, or by
 * UI language when there is no OEM name. It extracts the source when the file is absent or stale,
 * reads the text into a view model and then deletes the extracted file. Any exception anywhere is
 * swallowed, so a failure shows no message.
 */
using System.IO;
using ICSharpCode.Core;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using FenviDor.Options;
using FenviDor.Project;
using FenviDor.Services;
using FenviDor.Services.Fs;

namespace FenviDor.AddIn.Commands.StudioHelp
{
    using File = System.IO.File;

    class LicenseAgreementCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            try
            {
                // These defaults remain for an unrecognised non-empty OEM name and for any
                // language other than Chinese.
                string licenseAgreementFolder = Path.Combine(PathManager.HelpDirectory, "LicenseAgreement");
                DirectoryName licenseAgreementExtractTo =
                    new DirectoryName(
                        Path.Combine(PropertyService.ConfigDirectory, "Help"));
                string licenseAgreementFile = Path.Combine(licenseAgreementExtractTo, "License agreement-FStudio.txt");

                //如果通过OEM名来分别设数据
                if (!string.IsNullOrEmpty(ProductInformation.OemName) && ProductInformation.OemName == "306")
                {
                    licenseAgreementFolder = Path.Combine(PathManager.HelpDirectory, "LicenseAgreement306");
                    licenseAgreementFile = Path.Combine(licenseAgreementExtractTo,
                        "License agreement-Torvoto Studio Global.txt");
                }
                else if (!string.IsNullOrEmpty(ProductInformation.OemName) && ProductInformation.OemName == "305")
                {

                    licenseAgreementFolder = Path.Combine(PathManager.HelpDirectory, "LicenseAgreement305");
                    licenseAgreementFile = Path.Combine(licenseAgreementExtractTo,
                        "License agreement-FlexeMatic Studio.txt");

                }
                //不为OEM的话，根据语言，决定界面的
                else if (string.IsNullOrEmpty(ProductInformation.OemName))
                {
                    var lg = IoC.Resolve<ICultureOptions>().CurrentLanguage;
                    // A null current language keeps the defaults. The code match ignores case, so
                    // "ZH" also selects the Chinese files.
                    if (lg != null && lg.Code.Equals("zh", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        licenseAgreementFolder = Path.Combine(PathManager.HelpDirectory, "LicenseAgreement-zh");
                        licenseAgreementFile = Path.Combine(licenseAgreementExtractTo, "License agreement-FStudio-zh.txt");
                    }
                }

                string zipFile = licenseAgreementFolder;
                FileInfo zipFileInfo = null;
                if (!string.IsNullOrEmpty(zipFile))
                {
                    zipFileInfo = new FileInfo(zipFile);
                }

                FileInfo extractFileInfo = null;
                if (System.IO.File.Exists(licenseAgreementFile))
                {
                    extractFileInfo = new FileInfo(licenseAgreementFile);
                }
                //如果压缩文件比解压文件新，先删除解压文件，再解压新的压缩文件
                if (extractFileInfo != null && zipFileInfo != null &&
                    extractFileInfo.LastWriteTime < zipFileInfo.LastWriteTime)
                {
                    // Deleting the whole extract directory removes the stale file so the
                    // extraction below runs. A failed delete is ignored and the old file stays.
                    try
                    {
                        Directory.Delete(licenseAgreementExtractTo, true);
                    }
                    catch { }
                }

                // Extraction runs only when the file is missing, either because it was never
                // extracted or because it was just deleted above.
                if (!System.IO.File.Exists(licenseAgreementFile) && !string.IsNullOrEmpty(licenseAgreementFolder))
                {
                    DefaultContextualHelpService.UnZip(new FileName(licenseAgreementFolder),
                        licenseAgreementExtractTo);
                }
                //打开前读取文本
                var viewModel = new LicenseAgreementViewModel(System.IO.File.ReadAllText(licenseAgreementFile));
                // The window is shown non-modally, using the settings stored for
                // "UpdateInformationView". The text is already in memory, so the window does not
                // need the file deleted next, and each run extracts it again.
                IoC.Resolve<Caliburn.Micro.IWindowManager>().ShowWindow(viewModel, null, ViewSettingsProvider.GetWindowSettings("UpdateInformationView"));

                //最终删除文件
                System.IO.File.Delete(licenseAgreementFile);
            }
            catch (System.Exception)
            {

            }
        }
    }
}
