/*
 * Tree node for the device struct tag library, shown with a 16 by 16 icon; double-clicking opens
 * the current project's library manager.
 */
using System.Diagnostics;
using Torvoto;
using Torvoto.FsDataException;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;

namespace FenviDor.Project
{
    public sealed class DeviceStructTagLibraryNode : Torvoto.Core.TreeNode
	{
		public DeviceStructTagLibraryNode()
		{
			Name = StringParser.Parse("${res:FenviDor.HMI.DeviceTag.VariableLibrary}");
			ShowIcon = true;
			IconHeight = 16;
			IconWidth = 16;
			IconKey = "Icon.FenviDor.AddressLabel";
		}
		public override void DoubleClick()
		{
			base.DoubleClick();
			try
			{
                // With no project open, the double-click does nothing beyond the base handling.
                if (HmiServices.ProjectService.CurrentProject != null)
                {
                    HmiServices.ProjectService.CurrentProject.Services.DeviceStructTagLibraryService.OpenDeviceStructTagLibManager();
                }
			}
			catch (FsDuplicateDriverException exception)
			{
				// Fills both driver names into the resource text for the user, then ends the whole
				// process rather than continuing.
				MessageService.ShowMessage(StringParser.Parse("${res:SoftwareLoading_DuplicateDriver}").FormatWith(exception.OriginalDriver, exception.DuplicateDriver), null);
				Process.GetCurrentProcess().Kill();
			}
		}
	}
}
