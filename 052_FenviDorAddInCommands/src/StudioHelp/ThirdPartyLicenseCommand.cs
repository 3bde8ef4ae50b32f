/*
 * Opens the third-party license HTML page with its associated program, after making sure an
 * up-to-date copy is extracted under the config Help folder. Like the license agreement command,
 * it deletes the extract directory when the extracted file is older than the packaged source and
 * extracts when the file is absent. Every exception is swallowed.
 */
using System.Diagnostics;
using System.IO;
using ICSharpCode.Core;
using FenviDor.Services;

namespace FenviDor.AddIn.Commands.StudioHelp
{
    using File = System.IO.File;

    class ThirdPartyLicenseCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            try
            {
                string thirdPartyLicensesFolder = Path.Combine(PathManager.HelpDirectory, "ThirdPartyLicense");
                FileInfo zipFileInfo = null;
                if (!string.IsNullOrEmpty(thirdPartyLicensesFolder))
                {
                    zipFileInfo = new FileInfo(thirdPartyLicensesFolder);
                }

                DirectoryName thirdPartyLicensesExtractTo = new DirectoryName(System.IO.Path.Combine(PropertyService.ConfigDirectory, "Help"));

                string thirdPartyLicensesFile = Path.Combine(thirdPartyLicensesExtractTo, "third-party-license.html");

                FileInfo extractFileInfo = null;
                if (System.IO.File.Exists(thirdPartyLicensesFile))
                {
                    extractFileInfo = new FileInfo(thirdPartyLicensesFile);
                }
                //如果压缩文件比解压文件新，先删除解压文件，再解压新的压缩文件
                if (extractFileInfo != null && zipFileInfo != null && extractFileInfo.LastWriteTime < zipFileInfo.LastWriteTime)
                {
                    // A failed delete is ignored, which leaves the old file in place and skips
                    // extraction.
                    try
                    {
                        Directory.Delete(thirdPartyLicensesExtractTo, true);
                    }
                    catch { }
                }

                if (!System.IO.File.Exists(thirdPartyLicensesFile) && !string.IsNullOrEmpty(thirdPartyLicensesFolder))
                {
                    DefaultContextualHelpService.UnZip(new FileName(thirdPartyLicensesFolder), thirdPartyLicensesExtractTo);
                }

                // Unlike the license agreement text, the extracted page stays on disk after it is
                // opened.
                Process.Start(thirdPartyLicensesFile);
            }
            catch (System.Exception)
            {

            }
        }
    }
}
