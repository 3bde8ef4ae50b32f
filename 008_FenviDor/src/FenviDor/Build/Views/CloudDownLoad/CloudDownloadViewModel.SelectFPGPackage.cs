/*
 * Lets the user pick a .fpg package, reads its info asynchronously, and fills the view model's
 * model-ID and password-flag display properties before calling InitState and ResetBoxes.
 */
using System;
using System.Threading.Tasks;
using Caliburn.Micro;
using FenviDor.Services;
using System.Windows.Forms;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Caliburn.Micro.Screen
    {
        private async Task SelectFPGPackage()
        {
            var ofd = new OpenFileDialog();
            ofd.Filter = "FPG Files(*.fpg)|*.fpg";
            // If the dialog is cancelled, every property keeps its earlier value and neither reset
            // call runs.
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                FPGPath = ofd.FileName;
                // The parsed info is kept in a field, so other members of this partial class can
                // read it.
                fpgInfo = await FPGHelper.GetFpgInfoAsync(FPGPath);
                // A nonzero OEMID shows the hardware config's ID and zero shows its Name. A
                // missing HwindexConfig leaves FPGModelID null either way.
                if (fpgInfo.OEMID != 0)
                {
                    FPGModelID = fpgInfo.HwindexConfig == null ? null : fpgInfo.HwindexConfig.ID;
                }
                else
                {
                    FPGModelID = fpgInfo.HwindexConfig == null ? null : fpgInfo.HwindexConfig.Name;
                }
                // Each of the four flags becomes the localized Yes or No resource text.
                FPGUploadPassword = fpgInfo.EnableUploadPassword ? Fs.StringParser.Parse("${res:FenviDor.HMIWizard.Yes}") :
                    Fs.StringParser.Parse("${res:FenviDor.HMIWizard.No}");
                FPGDecompliePassword = fpgInfo.EnableDecompliePassword ? Fs.StringParser.Parse("${res:FenviDor.HMIWizard.Yes}") :
                    Fs.StringParser.Parse("${res:FenviDor.HMIWizard.No}");
                FPGDownloadPassword = fpgInfo.EnableDownloadPassword ? Fs.StringParser.Parse("${res:FenviDor.HMIWizard.Yes}") :
                    Fs.StringParser.Parse("${res:FenviDor.HMIWizard.No}");
                FPGDevPassword = fpgInfo.EnableDevPassword ? Fs.StringParser.Parse("${res:FenviDor.HMIWizard.Yes}") :
                    Fs.StringParser.Parse("${res:FenviDor.HMIWizard.No}");
                // These run only after every FPG property above has been set.
                InitState();
                ResetBoxes();
            }
        }
    }
}
