/*
 * Lets the user pick an .fpg file, reads its info asynchronously, and copies that info into the
 * view model: the stored info object, a model identifier and localized yes/no text for four
 * password flags. Package settings are then reloaded and the boxes reset.
 */
using Caliburn.Micro;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Services;
using System;
using System.Threading.Tasks;

namespace FenviDor.Build.Views.CloudDownLoad
{
    /// <summary>
    /// 本地化下载 数据模型
    /// </summary>
    public sealed partial class CloudDownloadViewModel : Screen
    {
        #region FPGSelect

        /// <summary>
        /// If the dialog is cancelled, nothing is changed.
        /// </summary>
        public async Task FPGSelect()
        {
            System.Windows.Forms.OpenFileDialog lfpgSelectionFileDialog = new System.Windows.Forms.OpenFileDialog();
            lfpgSelectionFileDialog.Filter = "FPG Files(*.fpg)|*.fpg";

            if (lfpgSelectionFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.FPGPath = lfpgSelectionFileDialog.FileName;
                FPGHelper.FpgInfo lfpgInfo = await FPGHelper.GetFpgInfoAsync(this.FPGPath);

                this.fpgInfo = lfpgInfo;
                // A nonzero OEMID selects the hardware config's ID and zero selects its Name; a
                // null HwindexConfig leaves the model identifier null.
                if (lfpgInfo.OEMID != 0)
                {
                    this.FPGModelID = lfpgInfo.HwindexConfig?.ID;
                }
                else
                {
                    this.FPGModelID = lfpgInfo.HwindexConfig?.Name;
                }

                // Each password flag becomes the localized Yes or No resource string.
                this.FPGUploadPassword = lfpgInfo.EnableUploadPassword ? Fs.StringParser.Parse("${res:FenviDor.HMIWizard.Yes}") : Fs.StringParser.Parse("${res:FenviDor.HMIWizard.No}");
                this.FPGDecompliePassword = lfpgInfo.EnableDecompliePassword ? Fs.StringParser.Parse("${res:FenviDor.HMIWizard.Yes}") : Fs.StringParser.Parse("${res:FenviDor.HMIWizard.No}");
                this.FPGDownloadPassword = lfpgInfo.EnableDownloadPassword ? Fs.StringParser.Parse("${res:FenviDor.HMIWizard.Yes}") : Fs.StringParser.Parse("${res:FenviDor.HMIWizard.No}");
                this.FPGDevPassword = lfpgInfo.EnableDevPassword ? Fs.StringParser.Parse("${res:FenviDor.HMIWizard.Yes}") : Fs.StringParser.Parse("${res:FenviDor.HMIWizard.No}");
                // These two calls run only after a file has been chosen and its info stored.
                this.LoadPackageSettings();
                this.ResetBoxes();
            }
        }

        #endregion
    }
}
